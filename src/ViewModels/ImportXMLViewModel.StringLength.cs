/*
 * Trims surrounding whitespace from a string, then cuts it to a maximum length.
 */
using System;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using MimeKit;
using PU.Helpers;
using PU.Views;
using ReactiveUI;


namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {


        private string checkStringLength(string s, int lng)
        {
            s = s.Trim();
            // Trimming comes first, so "  abcd " with lng 3 gives "abc"; a negative lng makes
            // Substring throw.
            if (s.Length > lng) { s = s.Substring(0, lng); }
            return s;
        }
    }
}
