/*
 * Code-behind of the DSW-3 export window: after loading its markup it creates the view model,
 * passing itself as the owner window for dialogs.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

using DynamicData;
using Microsoft.EntityFrameworkCore;
using PU.Models;
using PU.Services;
using PU.ViewModels;

namespace PU.Views.FormsDSW3
{
    public partial class DSW3_CreateXML : Window
    {
        public DSW3_CreateXML()
        {
            InitializeComponent();
            DataContext = new DSW3_CreateXMLViewModel(this);
        }

    }
}
