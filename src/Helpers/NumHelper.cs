using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

using PU.Models;
using PU.Services;

using Avalonia.Input;

namespace PU.Helpers
{
}
