using PU.Services;
using PU.Views.FormsDSW3;
using PU.Models;
using PU.Helpers;

using System.Net.NetworkInformation;

using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;

using DynamicData;

namespace PU.ViewModels 
{
}
