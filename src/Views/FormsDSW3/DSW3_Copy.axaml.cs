/*
 * Avalonia window that stores a payment number, a year, three optional dates and an ID, then hands
 * them with itself to a DSW3_CopyViewModel set as DataContext.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using PU.ViewModels;
using System;

namespace PU.Views.FormsDSW3
{
    public partial class DSW3_Copy : Window
    {
        public string _NUMBERPAYMENT { get; set; }
        public int year { get; set; }
        public DateTime? _DATEPAYMENT { get; set; } = null;
        public DateTime? _DATEEXECUTPAYMENT { get; set; } = null;
        public DateTime? _DateFilling { get; set; } = null;
        public long ID { get; set; } = 0;

        public DSW3_Copy()
        {
            this.InitializeComponent();
            // No property has been assigned yet, so the view model receives defaults: null number
            // and dates, zero year and ID.
            this.DataContext = new DSW3_CopyViewModel(this, _NUMBERPAYMENT, year, _DATEPAYMENT, _DATEEXECUTPAYMENT, _DateFilling, ID);
        }

        public DSW3_Copy(string NUMBERPAYMENT, int Year, DateTime? DATEPAYMENT, DateTime? DATEEXECUTPAYMENT, DateTime? DateFilling, long id) {
            this.InitializeComponent();
            _NUMBERPAYMENT = NUMBERPAYMENT;
            this.year = Year;
            _DATEPAYMENT = DATEPAYMENT;
            _DATEEXECUTPAYMENT = DATEEXECUTPAYMENT;
            _DateFilling = DateFilling;
            ID = id;
            // Comes after every assignment so the view model gets the passed values rather than
            // defaults.
            this.DataContext = new DSW3_CopyViewModel(this, _NUMBERPAYMENT, year, _DATEPAYMENT, _DATEEXECUTPAYMENT, _DateFilling, ID);
        }
        /// <summary>
        /// Passing false skips loading the XAML markup.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
