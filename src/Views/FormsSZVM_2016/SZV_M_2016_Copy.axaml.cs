/*
 * Window that holds a year, month, type string and numeric ID, and hands them with itself to a new
 * SZV_M_2016_CopyViewModel set as its DataContext.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq.Expressions;
using System.Xml.XPath;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

using PU.ViewModels;
using PU.Views;

using Microsoft.EntityFrameworkCore;

namespace PU.Views.FormsSZVM_2016
{
    public partial class SZV_M_2016_Copy : Window
    {
        #pragma warning disable CS0169
        #pragma warning disable CS8618
        #pragma warning disable IDE0060

        public int Year { get; set; }
        public int Month { get; set; }
        public string Type { get; set; }
        public long ID { get; set; }

        #region Конструкторы

        public SZV_M_2016_Copy()
        {
            PopulateLayout(null, this);
            // No property has been assigned yet, so the view model receives 0, 0, null and 0.
            DataContext = new SZV_M_2016_CopyViewModel(this, Year, Month, Type, ID);
        }

        public SZV_M_2016_Copy(int year, int month, string type, long id)
        {
            PopulateLayout(null, this);
            // The values are stored before the view model is built because it receives them when
            // it is constructed; building it first would pass the defaults.
            Year = year;
            Month = month;
            Type = type;
            ID = id;
            DataContext = new SZV_M_2016_CopyViewModel(this, Year, Month, Type, ID);
        }

        #endregion
    }
}
