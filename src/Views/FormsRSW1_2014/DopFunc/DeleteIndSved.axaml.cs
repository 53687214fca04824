/*
 * Lets the user pick a year, a reporting period and a type of data, then deletes the current
 * insurer's matching section 6.1 records together with the rows linked to them. The constructor
 * fills the three combo boxes from Options.RaschetPeriodInternal and the TypeInfo table. Changing
 * the year refills the period list through Quarter_upd. The click handler checks the choice, asks
 * for confirmation and then calls the static Delete, which gathers ids first and removes
 * everything in one context.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using PU.Classes;
using PU.Models;
using PU.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PU.Views.FormsRSW1_2014.DopFunc
{
    /// <summary>
    /// «Удаление индивидуальных сведений»: deletes the section 6 records of the current insurer
    /// for the chosen year and period (all of them or those of one type of data), with their
    /// sections 6.4, 6.6, 6.7 and their service periods. Opened by DialogService from the main menu.
    /// </summary>
    public partial class DeleteIndSved : Window
    {
        internal ComboBox Year;
        internal ComboBox Quarter;
        internal ComboBox TypeInfo;
        internal Button startBtn;
        /// <summary>
        /// Holds the 2014-and-later periods, sorted by year; it is the source for both the Year
        /// list and, after filtering, periodsOfYear.
        /// </summary>
        private List<RaschetPeriodContainer> periods = new List<RaschetPeriodContainer>();
        /// <summary>
        /// Index-aligned with the Quarter items, so startBtn_Click can turn Quarter.SelectedIndex
        /// straight back into a period.
        /// </summary>
        private List<RaschetPeriodContainer> periodsOfYear = new List<RaschetPeriodContainer>();
        /// <summary>
        /// Item i of this list sits at index i+1 in the TypeInfo combo box, because index 0 is the
        /// "all types" entry.
        /// </summary>
        private List<TypeInfo> typeInfos = new List<TypeInfo>();

        public DeleteIndSved()
        {
            InitializeComponent();
            periods = Options.RaschetPeriodInternal.Where(x => x.Year >= 2014).OrderBy(x => x.Year).ToList();
            Year.ItemsSource = periods.Select(x => x.Year.ToString()).Distinct().ToList();
            // The handler is attached before SelectedIndex is set, so selecting the last year
            // below already fills the Quarter list.
            Year.SelectionChanged += (s, e) => Quarter_upd();
            // Picks the latest year. When no period is from 2014 or later, this is -1, Quarter
            // stays empty and the click handler rejects the choice.
            Year.SelectedIndex = Year.ItemCount - 1;
            using (var db = new pu6Entities())
                typeInfos = db.TypeInfo.OrderBy(x => x.ID).ToList();
            TypeInfo.ItemsSource = new[] { "Все типы сведений" }.Concat(typeInfos.Select(x => x.Name)).ToList();
            TypeInfo.SelectedIndex = 0;
            startBtn.Click += startBtn_Click;
        }

        private void Quarter_upd()
        {
            var y = Year.SelectedItem as string;
            // Matches by the year's text, since the Year items are strings.
            periodsOfYear = periods.Where(x => x.Year.ToString() == y).ToList();
            Quarter.ItemsSource = periodsOfYear.Select(x => x.Kvartal + " - " + x.Name).ToList();
            Quarter.SelectedIndex = periodsOfYear.Count > 0 ? 0 : -1;
        }

        /// <summary>Deletes the records and everything under them; returns how many records went.</summary>
        public static int Delete(long insID, short year, byte quarter, long? typeInfoID)
        {
            using var db = new pu6Entities();
            // A null typeInfoID adds no type filter, so every type for that insurer, year and
            // quarter is matched.
            var ids = db.FormsRSW2014_1_Razd_6_1.Where(x => x.InsurerID == insID && x.Year == year && x.Quarter == quarter && (typeInfoID == null || x.TypeInfoID == typeInfoID)).Select(x => x.ID).ToList();
            // Nothing matched, so the method returns without calling SaveChanges.
            if (ids.Count == 0) return 0;
            // StajLgot rows are found through these StajOsn ids, so the ids are materialised
            // before any rows are removed.
            var stajIds = db.StajOsn.Where(x => x.FormsRSW2014_1_Razd_6_1_ID != null && ids.Contains(x.FormsRSW2014_1_Razd_6_1_ID.Value)).Select(x => x.ID).ToList();
            db.StajLgot.RemoveRange(db.StajLgot.Where(x => stajIds.Contains(x.StajOsnID)));
            db.StajOsn.RemoveRange(db.StajOsn.Where(x => stajIds.Contains(x.ID)));
            db.FormsRSW2014_1_Razd_6_4.RemoveRange(db.FormsRSW2014_1_Razd_6_4.Where(x => x.FormsRSW2014_1_Razd_6_1_ID != null && ids.Contains(x.FormsRSW2014_1_Razd_6_1_ID.Value)));
            db.FormsRSW2014_1_Razd_6_6.RemoveRange(db.FormsRSW2014_1_Razd_6_6.Where(x => ids.Contains(x.FormsRSW2014_1_Razd_6_1_ID)));
            db.FormsRSW2014_1_Razd_6_7.RemoveRange(db.FormsRSW2014_1_Razd_6_7.Where(x => ids.Contains(x.FormsRSW2014_1_Razd_6_1_ID)));
            db.FormsRSW2014_1_Razd_6_1.RemoveRange(db.FormsRSW2014_1_Razd_6_1.Where(x => ids.Contains(x.ID)));
            // All the removals are sent in this single SaveChanges call.
            db.SaveChanges();
            // Counts only section 6.1 records. For example, 3 records with 10 service periods
            // return 3.
            return ids.Count;
        }

        private async void startBtn_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new DialogService();
            // Also covers an index that is out of range for periodsOfYear.
            if (Quarter.SelectedIndex < 0 || Quarter.SelectedIndex >= periodsOfYear.Count)
            {
                dialog.ShowDialog_MessageBox(this, "Внимание!", "Не выбран календарный год или отчетный период", "Ok");
                return;
            }
            var p = periodsOfYear[Quarter.SelectedIndex];
            // For example, index 2 maps to typeInfos[1], while index 0 gives null, meaning all
            // types.
            long? typeInfoID = TypeInfo.SelectedIndex > 0 ? typeInfos[TypeInfo.SelectedIndex - 1].ID : (long?)null;
            // Answering No returns without deleting anything.
            if (!await dialog.ShowDialog_MessageBoxAsync(this, "Внимание! Удаление записей.", $"Удалить индивидуальные сведения за {p.Kvartal} / {p.Year}?", "YesNo")) return;
            try
            {
                int n = Delete(Options.InsID, p.Year, p.Kvartal, typeInfoID);
                dialog.ShowDialog_MessageBox(this, "Удаление индивидуальных сведений", "Удалено записей: " + n, "Ok");
            }
            catch (Exception ex)
            {
                // The error is logged before the message box is shown.
                new Logging().LogError(GetType().Name + "_startBtn_Click_" + ex.Message);
                dialog.ShowDialog_MessageBox(this, "Ошибка", "Ошибка удаления индивидуальных сведений: " + ex.Message, "Ok");
            }
        }

        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
                AvaloniaXamlLoader.Load(this);
            Year = this.FindControl<ComboBox>("Year");
            Quarter = this.FindControl<ComboBox>("Quarter");
            TypeInfo = this.FindControl<ComboBox>("TypeInfo");
            startBtn = this.FindControl<Button>("startBtn");
        }
    }
}
