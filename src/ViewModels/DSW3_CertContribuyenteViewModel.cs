using System.Security.Cryptography.X509Certificates;

using PU.Helpers;
using PU.Models;
using PU.Services;
using PU.Views.FormsDSW3;

using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Threading;

using DynamicData;

namespace PU.ViewModels
{
}
