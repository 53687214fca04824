/*
 * Edits one SZV_KORR_5 record from the shared Classes.ODV_Stat.KORR2017 collection in a dialog
 * window. Load first fills SpecOcenka_Ind with one entry for each row of db.SpecOcenkaUslTruda.
 * Then, by the mode read from Classes.FormsOptions.Action, it starts a new record or takes the one
 * at Classes.ODV_Stat.INDEX and selects its entry by ID. saveBtn_click needs a selected entry,
 * copies the month, the entry ID, s_0 and s_1 onto the record, appends it only in add mode and
 * closes the window, while the close command discards the edits.
 */
using Avalonia.Controls;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using static PU.ViewModels.SZV_KORR_5_EditViewModel;

namespace PU.ViewModels
{
    public class SZV_KORR_5_EditViewModel : ViewModelBase
    {
        private readonly IDialogService _dialogService;
        private readonly Window _mainWindow;
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> saveBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> closeBtn { get; }
        public Action CloseAction { get; set; }
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();

        /// <summary>
        /// Null until Load sets it for "add" or "edit", and any other mode leaves it null.
        /// </summary>
        private FormsSZV_KORR_5_2017 korr5 { get; set; }

        public string Action { get; set; }

        List<MonthesDict> Monthes = new List<MonthesDict>()
        {
            new MonthesDict(){Code=1,Name="Январь"},
            new MonthesDict(){Code=2,Name="Февраль"},
            new MonthesDict(){Code=3,Name="Март"},
            new MonthesDict(){Code=4,Name="Апрель"},
            new MonthesDict(){Code=5,Name="Май"},
            new MonthesDict(){Code=6,Name="Июнь"},
            new MonthesDict(){Code=7,Name="Июль"},
            new MonthesDict(){Code=8,Name="Август"},
            new MonthesDict(){Code=9,Name="Сентябрь"},
            new MonthesDict(){Code=10,Name="Октябрь"},
            new MonthesDict(){Code=11,Name="Ноябрь"},
            new MonthesDict(){Code=12,Name="Декабрь"},
        };
        public class MonthesDict
        {
            public byte Code { get; set; }
            public string Name { get; set; }
        }
        private int _MonthesDDL_Ind = 1;
        private string _MonthesDDL;
        private ObservableCollection<DropList> _SpecOcenka_Ind = new ObservableCollection<DropList>();
        private DropList _SpecOcenka;
        /// <summary>
        /// One entry of the code list. ToString returns Drop, so a control listing these shows the
        /// code text. Load sets only ID and Drop, so Code stays 0.
        /// </summary>
        public class DropList
        {
            public long ID { get; set; }
            public long Code { get; set; }
            public string Drop { get; set; }
            public override string ToString()
            {
                return Drop;
            }
        }
        /// <summary>
        /// Unlike the month, these have no default, so a null value stays null through Load and
        /// save.
        /// </summary>
        private decimal? _s_0;
        private decimal? _s_1;

        /// <summary>
        /// The database query in Load runs inside this try. A failure there is logged, and the
        /// dialog opens with an empty list and no selection.
        /// </summary>
        public SZV_KORR_5_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                saveBtn = ReactiveCommand.Create(saveBtn_click);
                closeBtn = ReactiveCommand.Create(closeBtn_click);

                Action = Classes.FormsOptions.Action;
                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void Load()
        {
            // Runs for every mode and before the switch, so the list is filled by the time the
            // selection is matched by ID. Items are appended to the existing collection, so a
            // second call to Load would duplicate them.
            foreach(var select in db.SpecOcenkaUslTruda.ToList())
            {
                DropList item = new DropList
                {
                    ID = select.ID,
                    Drop = select.Code,
                };
                SpecOcenka_Ind.Add(item);
            }

            switch (Action)
            {
                case "add":
                    korr5 = new FormsSZV_KORR_5_2017();
                    // Preselects the entry with ID 1. If the table has no such row, SpecOcenka
                    // stays null and saving asks for a code.
                    SpecOcenka = SpecOcenka_Ind.Where(x => x.ID == 1).FirstOrDefault();
                    break;
                case "edit":
                    korr5 = Classes.ODV_Stat.KORR2017.FormsSZV_KORR_5_2017.ToList()[Classes.ODV_Stat.INDEX];
                    // The entry is matched by ID. A stored ID that is not in the table leaves
                    // SpecOcenka null, with the same message on save.
                    SpecOcenka = SpecOcenka_Ind.Where(x => x.ID == korr5.SpecOcenkaUslTrudaID).FirstOrDefault();
                    // A null Month keeps the default index.
                    MonthesDDL_Ind = korr5.Month ?? _MonthesDDL_Ind;
                    s_0 = korr5.s_0;
                    s_1 = korr5.s_1;
                    break;
                default: break;
            }
        }

        private void saveBtn_click()
        {
            // Without a selected entry nothing is changed and the dialog stays open, as in the
            // SZV_ISH_7 dialog.
            if (SpecOcenka == null) { _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Код - не определен", "Ok"); return; }
            // The index becomes a byte by way of its text, so 7 gives 7, while a value outside 0
            // to 255 throws OverflowException here.
            korr5.Month = byte.Parse(MonthesDDL_Ind.ToString());
            // Only the selected entry's ID is stored, not the code text.
            korr5.SpecOcenkaUslTrudaID = SpecOcenka.ID;
            korr5.s_0 = s_0;
            korr5.s_1 = s_1;


            // For edit, korr5 is the object taken from the collection in Load, so it is updated
            // there and not added again.
            switch (Action)
            {
                case "add":
                    Classes.ODV_Stat.KORR2017.FormsSZV_KORR_5_2017.Add(korr5);
                    break;
                default: break;
            }

            _mainWindow.Close();
        }
        /// <summary>
        /// Closes without writing anything, so the record keeps its earlier values.
        /// </summary>
        private void closeBtn_click()
        {
            _mainWindow.Close();
        }
        public int MonthesDDL_Ind
        {
            get => _MonthesDDL_Ind;
            set
            {

                _MonthesDDL_Ind = value;
                OnPropertyChanged(nameof(MonthesDDL_Ind));
            }
        }
        public string MonthesDDL
        {
            get => _MonthesDDL;
            set
            {

                _MonthesDDL = value;
                OnPropertyChanged(nameof(MonthesDDL));
            }
        }
        /// <summary>
        /// Load adds items through the getter to the collection the field starts with. The setter
        /// matters only if a whole new collection is assigned, and it then notifies the view.
        /// </summary>
        public ObservableCollection<DropList> SpecOcenka_Ind
        {
            get => _SpecOcenka_Ind;
            set
            {

                _SpecOcenka_Ind = value;
                OnPropertyChanged(nameof(SpecOcenka_Ind));
            }
        }
        public DropList SpecOcenka
        {
            get => _SpecOcenka;
            set
            {

                _SpecOcenka = value;
                OnPropertyChanged(nameof(SpecOcenka));
            }
        }
        /// <summary>
        /// As with the other properties, the setter raises OnPropertyChanged on every assignment,
        /// even when the value is unchanged.
        /// </summary>
        public decimal? s_0
        {
            get => _s_0;
            set
            {
                _s_0 = value;
                OnPropertyChanged(nameof(s_0));
            }
        }
        public decimal? s_1
        {
            get => _s_1;
            set
            {
                _s_1 = value;
                OnPropertyChanged(nameof(s_1));
            }
        }
    }
}
