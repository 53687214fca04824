using Avalonia.Controls;
using Avalonia.Media.Imaging;

using DynamicData;

using PU.Models;
using PU.Services;
using PU.Views.FormsDSW3;

namespace PU.ViewModels
{
}
