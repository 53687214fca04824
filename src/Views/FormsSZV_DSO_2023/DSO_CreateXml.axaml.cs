using Avalonia.Controls;
using PU.ViewModels;
using PU.Models;
using System.Xml.Serialization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace PU.Views.FormsSZV_DSO_2023;

public partial class DSO_CreateXml : Window
{
    public DSO_CreateXml()
    {
        InitializeLayout();
        // Set after InitializeLayout so any layout value is overridden.
        CanResize = false;

        DataContext = new DSO_CreateXmlPackPackViewModel(this);
    }
}
