/*
 * Defines a small nested class that pairs a name with a creation timestamp.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using System;
using System.Data.SQLite;
using System.IO;
using System.Reactive;
using System.Xml.Serialization;
using Path = System.IO.Path;
using Avalonia.Data;
using PU.ViewModels;

#pragma warning restore IDE0060 // Remove unused parameter

namespace PU.Views
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Being public and nested, outside code refers to it as MainWindow.FileModel.
        /// </summary>
        public class FileModel
        {
            public string Name { get; set; }
            /// <summary>
            /// If left unset, this holds DateTime.MinValue, the default for this value type.
            /// </summary>
            public DateTime CreationTime { get; set; }
        }

    }
}
