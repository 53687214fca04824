using PU.Services;
using PU.Models;
using PU.Helpers;
using PU.Views.FormsDSW3;

using System.Net.NetworkInformation;

using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;

using DynamicData;
using Microsoft.EntityFrameworkCore;
    
namespace PU.ViewModels
{
}
