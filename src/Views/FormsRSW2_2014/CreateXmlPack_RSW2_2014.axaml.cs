/*
 * Avalonia window for a view model that builds an XML pack from a FormsRSW2014_2_1 record; it
 * binds that view model, lends it a close callback, and saves its settings whenever the window
 * closes.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using PU.Models;
using PU.ViewModels.FormsRSW2_2014;
using System;

namespace PU.Views.FormsRSW2_2014
{
    public partial class CreateXmlPack_RSW2_2014 : Window
    {
        public CreateXmlPack_RSW2_2014ViewModel vm { get; set; }

        /// <summary>
        /// Parameterless path passes null data to the view model.
        /// </summary>
        public CreateXmlPack_RSW2_2014() : this((FormsRSW2014_2_1)null) { }

        public CreateXmlPack_RSW2_2014(FormsRSW2014_2_1 data)
        {
            InitializeComponent();
            vm = new CreateXmlPack_RSW2_2014ViewModel(this, data);
            DataContext = vm;
            // Keeps any CloseAction the view model's constructor already set.
            if (vm.CloseAction == null) vm.CloseAction = Close;
            Closed += OnClosed;
            KeyDown += KeyDownEvents;
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public void InitializeComponent(bool loadXaml = true)
        { if (loadXaml) AvaloniaXamlLoader.Load(this); }

        void OnClosed(object s, EventArgs e)
        {
            // Runs on every close, Escape included.
            vm.SaveSettings();
        }

        void KeyDownEvents(object s, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            { Close(); }
        }
    }
}
