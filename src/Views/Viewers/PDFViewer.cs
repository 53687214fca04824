using System;
using System.ComponentModel;
using System.IO;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Styling;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using PU.Models;
using PU.ViewModels;
namespace PU.Views.Viewers
{
    public partial class PDFViewer : Window
    {
        internal ScrollViewer MainScrollViewer2;
        internal ScrollViewer MainScrollViewer;
        internal LayoutTransformControl LayoutTransform;

        public string? path {set; get;}
        
        public PDFViewer()
        {
            InitializeComponent();
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(FolderCheck);
            #if DEBUG
            this.AttachDevTools();
            #endif
            DataContext = new PDFViewerViewModel(this,path);
        }
        public PDFViewer(string pathe)
        {
            InitializeComponent();
            path = pathe;
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(FolderCheck);
            
            DataContext = new PDFViewerViewModel(this, path);
        }

        private void FolderCheck(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (OperatingSystem.IsWindows())
            {
                var folders = Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory+ "Temp\\Reports\\Report");
                if (folders != null)
                {
                    foreach (var fold in folders)
                    {
                        Directory.Delete(fold, true);
                    }
                }
            }
            else if (OperatingSystem.IsLinux())
            {
                var folders = Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory + "Temp/Reports/Report");
                if (folders != null)
                {
                    foreach (var fold in folders)
                    {
                        Directory.Delete(fold, true);
                    }
                }
            }
        }
        private void Binding(object? sender, RoutedEventArgs e)
        {

        }
        public void InitializeComponent(bool loadXaml=true)
        {
            if (loadXaml) AvaloniaXamlLoader.Load(this);
            MainScrollViewer2 = this.FindControl<ScrollViewer>("MainScrollViewer2");
            MainScrollViewer = this.FindControl<ScrollViewer>("MainScrollViewer");
            LayoutTransform = this.FindControl<LayoutTransformControl>("LayoutTransform");
        }
    }
}
