/*
 * Dialog state for adding or editing one preferential-period record (StajLgot) that belongs to a
 * main-period record. The constructor fills seven lookup collections from the database context
 * through GetData. Load then picks or creates the record, based on the action and TypeWindow
 * values copied from static state. Controls_Insert maps the record's foreign-key IDs and
 * parameters onto the bound selections and fields. On save, getValues copies the bound values back
 * into the record and raises a flag if it fails. SaveBtn_Click then adds the record to the
 * in-memory parent chosen by TypeWindow, or for "SZV64" writes it through the context, and closes
 * the window. The two lookup buttons open selection dialogs whose callbacks read the chosen ID
 * from Transport and write it into the record at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using System.ComponentModel;
using PU.Models;
using ReactiveUI;
using PU.Services;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.Reactive;
using PU.Classes;
using System.Reflection;

namespace PU.ViewModels.Staj
{
    public class StajLgotViewModel : ViewModelBase, INotifyPropertyChanged
    {
        // Контекст БД
        pu6Entities db = new pu6Entities();

        // Логирование
        Logging log = new Logging();

        IDialogService _dialogService;
        /// <summary>
        /// Window given to the constructor; it owns the selection dialogs and is closed by
        /// SaveBtn_Click after a successful save.
        /// </summary>
        private Window _mainWindow;

        // Set when getValues could not read every field from the controls.
        private bool _getValuesFailed;

        // Коллекция для КОДА
        private ObservableCollection<CustomItem> _kod;

        // Коллекция для элементов комбобокса Территориальных условий работы
        private ObservableCollection<CustomItem> _KodComboxTer;

        // Коллекция для элементов комбобокса Особых условий труда
        private ObservableCollection<CustomItem> _KodComboxTrud;

        // Коллекция для элементов комбобокса Списка профессий, должностей
        private ObservableCollection<CustomItem> _KodComboxSpisok;

        /// <summary>
        /// Shows the Name of the Dolgn row whose ID is in StajLgot.DolgnID; only the ID is stored
        /// in the record.
        /// </summary>
        private string _ProfessionTextBox;

        /// <summary>
        /// Shows the Code of the KodVred_2 row whose ID is in StajLgot.KodVred_OsnID. It is set
        /// from that lookup or from the KodVred selection dialog, not from a choice in
        /// KodComboxSpisok.
        /// </summary>
        private string _KodComboxSpisok2;

        // Коллекция для элементов комбобокса Возможности исчисления страхового стажа
        private ObservableCollection<CustomItem> _KodComboxVznos;

        // Коллекция для элементов комбобокса Дополнительных страховых взносов
        private ObservableCollection<CustomItem> _KodComboxDopSved;

        // Коллекция для элементов комбобокса Льгот, связанных с установлением страхой пенсии
        private ObservableCollection<CustomItem> _KodComboxPensiya;

        // Переменная для работы NumericUpDown - Территориального удовлетворения
        private string _KoefNumeric;

        // Переменная для работы NumericUpDown - Установление страховой пенсии (1 период работы)
        private string _StavkaNumeric;

        // По разному идет обработка NumericUpDown, поэтому приходится делать несколько переменных
        private long _PervParamtrPerv;

        /// <summary>
        /// Together with _PervParamtrPerv it backs Strah1Param and Strah2Param. A null in the
        /// record is shown as 0, and since getValues always writes these back, saving stores 0
        /// where there was null.
        /// </summary>
        private long _VtorParamtrPerv;

        /// <summary>
        /// _PervParamtrVtor and _VtorParamtrVtor back UslDosrNazn1Param and UslDosrNazn2Param, with
        /// the same null-to-0 rule.
        /// </summary>
        private long _PervParamtrVtor;

        private long _VtorParamtrVtor;

        /// <summary>
        /// Nullable, yet Controls_Insert turns a null UslDosrNazn3Param into 0, so after an edit
        /// round trip the record holds 0 rather than null.
        /// </summary>
        private decimal? _TretParamtrVtor;

        public long NumberDop
        {
            get { return _NumberDop; }
            set { this.RaiseAndSetIfChanged(ref _NumberDop, value); }
        }

        /// <summary>
        /// Starts at 1. Load replaces it with the record's Number when editing, or with
        /// ODV_Stat.Number_Lgot (or the SZV64 current record's number) when adding.
        /// </summary>
        private long _NumberDop = 1;

        CustomItem _SelctedKodComboxTer;
        public CustomItem SelctedKodComboxTer
        {
            get { return _SelctedKodComboxTer; }
            set { this.RaiseAndSetIfChanged(ref _SelctedKodComboxTer, value); }
        }

        CustomItem _SelectedKodComboxTrud;
        public CustomItem SelectedKodComboxTrud
        {
            get { return _SelectedKodComboxTrud; }
            set { this.RaiseAndSetIfChanged(ref _SelectedKodComboxTrud, value); }
        }

        CustomItem _SelectedKodComboxSpisok;
        public CustomItem SelectedKodComboxSpisok
        {
            get { return _SelectedKodComboxSpisok; }
            set { this.RaiseAndSetIfChanged(ref _SelectedKodComboxSpisok, value); }
        }

        CustomItem _SelectedKodComboxVznos;
        public CustomItem SelectedKodComboxVznos
        {
            get { return _SelectedKodComboxVznos; }
            set { this.RaiseAndSetIfChanged(ref _SelectedKodComboxVznos, value); }
        }

        CustomItem _SelectedKodComboxDopSved;
        public CustomItem SelectedKodComboxDopSved
        {
            get { return _SelectedKodComboxDopSved; }
            set { this.RaiseAndSetIfChanged(ref _SelectedKodComboxDopSved, value); }
        }

        CustomItem _SelectedKodComboxPensiya;
        public CustomItem SelectedKodComboxPensiya
        {
            get { return _SelectedKodComboxPensiya; }
            set { this.RaiseAndSetIfChanged(ref _SelectedKodComboxPensiya, value); }
        }

        /// <summary>
        /// Code/ID pair shown in the combo boxes; ToString returns Code, so the code is what is
        /// displayed. getValues treats an ID of 0 as no value and stores null.
        /// </summary>
        public class CustomItem
        {
            public string Code { get; set; }

            public long ID { get; set; }

            public override string ToString()
            {
                return Code;
            }
        }

        CustomItem _SelectedKod;
        public CustomItem SelectedKod
        {
            get { return _SelectedKod; }
            set { this.RaiseAndSetIfChanged(ref _SelectedKod, value); }
        }

        public ObservableCollection<CustomItem> Kod
        {
            get { return _kod; }
            set { this.RaiseAndSetIfChanged(ref _kod, value); }
        }

        public ObservableCollection<CustomItem> KodComboxTer
        {
            get { return _KodComboxTer; }
            set { this.RaiseAndSetIfChanged(ref _KodComboxTer, value); }
        }

        public ObservableCollection<CustomItem> KodComboxTrud
        {
            get { return _KodComboxTrud; }
            set { this.RaiseAndSetIfChanged(ref _KodComboxTrud, value); }
        }

        public ObservableCollection<CustomItem> KodComboxSpisok
        {
            get { return _KodComboxSpisok; }
            set { this.RaiseAndSetIfChanged(ref _KodComboxSpisok, value); }
        }

        /// <summary>
        /// Calls OnPropertyChanged on every assignment with no equality check, unlike the
        /// RaiseAndSetIfChanged properties.
        /// </summary>
        public string ProfessionTextBox
        {
            get { return _ProfessionTextBox; }
            set
            {
                _ProfessionTextBox = value;
                OnPropertyChanged("ProfessionTextBox");
            }
        }

        public string KodComboxSpisok2
        {
            get { return _KodComboxSpisok2; }
            set
            {
                _KodComboxSpisok2 = value;
                OnPropertyChanged("KodComboxSpisok2");
            }
        }

        public ObservableCollection<CustomItem> KodComboxVznos
        {
            get { return _KodComboxVznos; }
            set { this.RaiseAndSetIfChanged(ref _KodComboxVznos, value); }
        }

        public ObservableCollection<CustomItem> KodComboxDopSved
        {
            get { return _KodComboxDopSved; }
            set { this.RaiseAndSetIfChanged(ref _KodComboxDopSved, value); }
        }

        public ObservableCollection<CustomItem> KodComboxPensiya
        {
            get { return _KodComboxPensiya; }
            set { this.RaiseAndSetIfChanged(ref _KodComboxPensiya, value); }
        }

        /// <summary>
        /// Text form of TerrUslKoef; Controls_Insert formats it with ToString and getValues reads
        /// it back with decimal.Parse, both in the current culture.
        /// </summary>
        public string KoefNumeric
        {
            get { return _KoefNumeric; }
            set { this.RaiseAndSetIfChanged(ref _KoefNumeric, value); }
        }

        public string StavkaNumeric
        {
            get { return _StavkaNumeric; }
            set { this.RaiseAndSetIfChanged(ref _StavkaNumeric, value); }
        }

        public long PervParamtrPerv
        {
            get { return _PervParamtrPerv; }
            set { this.RaiseAndSetIfChanged(ref _PervParamtrPerv, value); }
        }

        public long VtorParamtrPerv
        {
            get { return _VtorParamtrPerv; }
            set { this.RaiseAndSetIfChanged(ref _VtorParamtrPerv, value); }
        }

        public long PervParamtrVtor
        {
            get { return _PervParamtrVtor; }
            set { this.RaiseAndSetIfChanged(ref _PervParamtrVtor, value); }
        }
        public long VtorParamtrVtor
        {
            get { return _VtorParamtrVtor; }
            set { this.RaiseAndSetIfChanged(ref _VtorParamtrVtor, value); }
        }

        public decimal? TretParamtrVtor
        {
            get { return _TretParamtrVtor; }
            set { this.RaiseAndSetIfChanged(ref _TretParamtrVtor, value); }
        }

        private string _placeTextBox;
        public string placeTextBox
        {
            get { return _placeTextBox; }
            set { this.RaiseAndSetIfChanged(ref _placeTextBox, value); }
        }

        public List<FormsSZV_STAJ_2023_StajOsn> StajOsnData { get; set; }

        /// <summary>
        /// In the edit path outside SZV64 this is the same object that sits in the parent's
        /// StajLgot collection, so getValues changes the parent's data in place.
        /// </summary>
        public StajLgot StajLgot { get; set; }
        public Action CloseAction { get; set; }
        /// <summary>
        /// Copied from FormsOptions.Action once, in the constructor. The lookup buttons later set
        /// FormsOptions.Action to "selection", which does not change this field.
        /// </summary>
        public string action { get; set; }
        public string TypeWindow { get; set; }
        public int rowindex { get; set; }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> Vred_Btn { get; }
        public ReactiveCommand<Unit, Unit> ProfessionBtn { get; }

        public FormsSZV_STAJ_2023_StajLgot changed { get; set; }
        public int Osn_Index { get; set; }
        public int number_lgot { get; set; }

        /// <summary>
        /// The order matters. The collections must exist before GetData adds to them, and GetData
        /// must run before Load, because Controls_Insert looks up the selected items in the filled
        /// collections. Any exception is only logged, so the view model can end up partly set up.
        /// </summary>
        public StajLgotViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                action = FormsOptions.Action;
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                ProfessionBtn = ReactiveCommand.Create(ProfessionBtn_Click);
                Vred_Btn = ReactiveCommand.Create(Vred_Btn_Click);
                Kod = new ObservableCollection<CustomItem>();
                KodComboxPensiya = new ObservableCollection<CustomItem>();
                KodComboxDopSved = new ObservableCollection<CustomItem>();
                KodComboxVznos = new ObservableCollection<CustomItem>();
                KodComboxSpisok = new ObservableCollection<CustomItem>();
                KodComboxTrud = new ObservableCollection<CustomItem>();
                KodComboxTer = new ObservableCollection<CustomItem>();

                // TypeWindow selects which static document, or the database for "SZV64", supplies
                // the parent record in Load and SaveBtn_Click.
                TypeWindow = ODV_Stat.TypeWindow;

                GetData();

                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Any other action value leaves StajLgot null. In "edit", a TypeWindow that matches no
        /// case also leaves it null, and Controls_Insert then throws; the catch below logs the
        /// exception.
        /// </summary>
        public void Load()
        {
            try
            {
                switch (action)
                {
                    case "edit":
                        switch (TypeWindow)
                        {
                            case "СТАЖ":
                                // ToList copies the sequences so they can be indexed; the record
                                // objects are shared. For example, INDEX_Osn 1 and INDEX_Lgot 0
                                // take the first preferential record of the second main record. An
                                // index out of range throws and is logged.
                                StajLgot = ODV_Stat.STAJ2017.StajOsn.ToList()[ODV_Stat.INDEX_Osn].StajLgot.ToList()[ODV_Stat.INDEX_Lgot];

                                break;
                            case "ИСХ":
                                StajLgot = ODV_Stat.ISH2017.StajOsn.ToList()[ODV_Stat.INDEX_Osn].StajLgot.ToList()[ODV_Stat.INDEX_Lgot];



                                break;
                            case "КОРР":
                                StajLgot = ODV_Stat.KORR2017.StajOsn.ToList()[ODV_Stat.INDEX_Osn].StajLgot.ToList()[ODV_Stat.INDEX_Lgot];

                                break;
                            case "РСВ":
                                StajLgot = RSW2014_Stat.IndSved.StajOsn.ToList()[ODV_Stat.INDEX_Osn].StajLgot.ToList()[ODV_Stat.INDEX_Lgot];

                                break;
                            case "SZV64":
                                // An ID above 0 means the record already exists in the database,
                                // so it is loaded through this context and then tracked for
                                // SaveSzv64Lgot. If no row matches, the static object is used
                                // instead.
                                if (SZV64_StajStat.CurrentLgot != null && SZV64_StajStat.CurrentLgot.ID > 0)
                                {
                                    StajLgot = db.StajLgot.FirstOrDefault(x => x.ID == SZV64_StajStat.CurrentLgot.ID) ?? SZV64_StajStat.CurrentLgot;
                                }
                                else
                                {
                                    // A record with no ID, or a null CurrentLgot; in the null case
                                    // Controls_Insert throws and the exception is logged.
                                    StajLgot = SZV64_StajStat.CurrentLgot;
                                }

                                break;
                        }
                        // Fills the controls first. If Number is null, Number.Value then throws
                        // InvalidOperationException, and NumberDop stays at its previous value
                        // while the controls are already filled.
                        Controls_Insert();
                        NumberDop = StajLgot.Number.Value;
                        break;
                    case "add":
                        // A fresh record that SaveBtn_Click adds to a parent only after getValues
                        // has filled it.
                        StajLgot = new StajLgot();
                        NumberDop = ODV_Stat.Number_Lgot;
                        if (TypeWindow == "SZV64" && SZV64_StajStat.CurrentOsn != null)
                        {
                            StajLgot.StajOsnID = SZV64_StajStat.CurrentOsn.ID;
                            // For SZV64 the parent link is set now, and the number comes from the
                            // current record if there is one, otherwise from the static counter.
                            NumberDop = SZV64_StajStat.CurrentLgot?.Number ?? ODV_Stat.Number_Lgot;
                        }
                        break;
                }
            }

            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }



        public void Controls_Insert()
        {
            StajLgot items = StajLgot;

            // FirstOrDefault gives null when the ID is null or not in the list, which leaves the
            // combo box with no selection.
            SelctedKodComboxTer = KodComboxTer.Where(x => x.ID == items.TerrUslID).FirstOrDefault();

            KodVred_2 kod = db.KodVred_2.Where(x => x.ID == items.KodVred_OsnID).FirstOrDefault();

            // When no KodVred_2 row matches, KodComboxSpisok2 keeps whatever value it had before.
            if (kod != null)
            {
                KodComboxSpisok2 = kod.Code;

            }

            // Uses current-culture formatting, so 1.15 becomes "1,15" under a Russian culture;
            // decimal.Parse in getValues reads it back under that same culture.
            KoefNumeric = items.TerrUslKoef == null ? "0" : items.TerrUslKoef.ToString();


            SelectedKodComboxTrud = KodComboxTrud.Where(x => x.ID == items.OsobUslTrudaID).FirstOrDefault();

            SelectedKodComboxVznos = KodComboxVznos.Where(x => x.ID == items.IschislStrahStajOsnID).FirstOrDefault();

            // A null or 0 ID leaves the earlier selection (null on a new view model), and
            // getValues then stores null for it.
            if (items.IschislStrahStajDopID != null && items.IschislStrahStajDopID != 0)
            {
                SelectedKodComboxDopSved = KodComboxDopSved.Where(x => x.ID == items.IschislStrahStajDopID).FirstOrDefault();

            }

            if (items.UslDosrNaznID != null && items.UslDosrNaznID != 0)
            {
                SelectedKodComboxPensiya = KodComboxPensiya.Where(x => x.ID == items.UslDosrNaznID).FirstOrDefault();

            }


            PervParamtrPerv = items.Strah1Param == null ? 0 : items.Strah1Param.Value;


            VtorParamtrPerv = items.Strah2Param == null ? 0 : items.Strah2Param.Value;


            PervParamtrVtor = items.UslDosrNazn1Param == null ? 0 : items.UslDosrNazn1Param.Value;


            VtorParamtrVtor = items.UslDosrNazn2Param == null ? 0 : items.UslDosrNazn2Param.Value;


            // The null case yields decimal 0, not null, so the field shows 0.
            TretParamtrVtor = items.UslDosrNazn3Param == null ? 0 : items.UslDosrNazn3Param;

            // DolgnID is looked up in Dolgn. If no row matches, FirstOrDefault returns null and
            // reading Name throws; this is the last step, so every other field is already filled
            // when the Load catch logs it.
            ProfessionTextBox = items.DolgnID == null ? null : db.Dolgn.Where(x => x.ID == items.DolgnID).FirstOrDefault().Name;

        }

        /// <summary>
        /// Callback run by the KodVred selection dialog. Transport.ID holds the chosen row's ID,
        /// and 0 means nothing was chosen.
        /// </summary>
        public void After_Vred_Btn_Click()
        {
            if (Transport.ID != 0)
            {
                var KodVred = db.KodVred_2.Where(x => x.ID == Transport.ID).FirstOrDefault();

                // Written straight into the record, not through getValues. In the edit path
                // outside SZV64 the shared object changes even if the dialog is then closed
                // without saving.
                StajLgot.KodVred_OsnID = KodVred.ID;

                KodComboxSpisok2 = KodVred.Code;

            }
        }

        /// <summary>
        /// Callback for the Dolgn selection dialog. As with the KodVred callback, it writes DolgnID
        /// into the record at once and skips a Transport.ID of 0.
        /// </summary>
        public void After_ProfBtn_Click()
        {
            if (Transport.ID != 0)
            {
                ProfessionTextBox = db.Dolgn.Where(x => x.ID == Transport.ID).FirstOrDefault().Name;

                // Reads the same row a second time to get its ID, which equals Transport.ID when
                // the row exists.
                StajLgot.DolgnID = db.Dolgn.Where(x => x.ID == Transport.ID).FirstOrDefault().ID;
            }
        }

        public void ProfessionBtn_Click()
        {
            // Changes the shared static FormsOptions.Action before opening the dialog; this view
            // model's action field was copied earlier and stays the same.
            FormsOptions.Action = "selection";

            _dialogService.ShowDialog_DolgnFrm(_mainWindow, After_ProfBtn_Click);
        }

        public void Vred_Btn_Click()
        {
            FormsOptions.Action = "selection";
            _dialogService.ShowDialog_KodVred(_mainWindow, After_Vred_Btn_Click);
        }

        /// <summary>
        /// Copies the bound values into StajLgot. For each combo box, a null selection or one with
        /// ID 0 becomes null, and any other selection's ID is stored. For example, a TerrUslID of 5
        /// with the user choosing the item whose ID is 0 becomes null. Any exception sets
        /// _getValuesFailed and is logged. Fields assigned before the failing step keep their new
        /// values.
        /// </summary>
        private void getValues()
        {
            // Cleared first so that SaveBtn_Click sees only the result of this call.
            _getValuesFailed = false;
            try
            {

                switch (action)
                {
                    case "edit":
                        // In the edit path each value is compared before it is assigned, so
                        // unchanged fields are not written again. The result is the same as in the
                        // add path, which assigns every field without comparing.
                        if (StajLgot.Number != NumberDop)
                        {
                            StajLgot.Number = NumberDop;
                        }

                        // проверка КомбоБокса территориальных условий работы
                        if (SelctedKodComboxTer != null)
                        {
                            // Only an actual change is written. If the IDs already match, nothing
                            // happens; otherwise a 0 ID is stored as null.
                            if (StajLgot.TerrUslID != SelctedKodComboxTer.ID)
                            {
                                if (SelctedKodComboxTer.ID != 0)
                                {
                                    StajLgot.TerrUslID = SelctedKodComboxTer.ID;

                                }
                                else
                                {
                                    StajLgot.TerrUslID = null;
                                }

                            }
                        }
                        else
                        {
                            StajLgot.TerrUslID = null;
                        }

                        // проверка КомбоБокса Коэффициента
                        // A cleared field is stored as null, as in the add path.
                        decimal? koef = string.IsNullOrEmpty(KoefNumeric) ? null : decimal.Parse(KoefNumeric);
                        // Empty text gives null. Text that decimal.Parse cannot read throws here,
                        // leaving the earlier fields updated and the later ones unchanged.
                        if (StajLgot.TerrUslKoef != koef)
                        {
                            StajLgot.TerrUslKoef = koef;
                        }



                        // проверка КомбоБокса Особых условий труда
                        if (SelectedKodComboxTrud != null)
                        {
                            if (StajLgot.OsobUslTrudaID != SelectedKodComboxTrud.ID)
                            {
                                if (SelectedKodComboxTrud.ID != 0)
                                {
                                    StajLgot.OsobUslTrudaID = SelectedKodComboxTrud.ID;
                                }
                                else
                                {
                                    StajLgot.OsobUslTrudaID = null;
                                }
                            }
                        }
                        else
                        {
                            StajLgot.OsobUslTrudaID = null;

                        }


                        // проверка КомбоБокса Возможность исчисления страхового стажа
                        if (SelectedKodComboxVznos != null)
                        {
                            if (StajLgot.IschislStrahStajOsnID != SelectedKodComboxVznos.ID)
                            {
                                if (SelectedKodComboxVznos.ID != 0)
                                {
                                    StajLgot.IschislStrahStajOsnID = SelectedKodComboxVznos.ID;
                                }
                                else
                                {
                                    StajLgot.IschislStrahStajOsnID = null;
                                }
                            }
                        }
                        else
                        {
                            StajLgot.IschislStrahStajOsnID = null;

                        }

                        // проверка КомбоБокса Дополнительных страховых взносов
                        if (SelectedKodComboxDopSved != null)
                        {
                            if (StajLgot.IschislStrahStajDopID != SelectedKodComboxDopSved.ID)
                            {
                                if (SelectedKodComboxDopSved.ID != 0)
                                {
                                    StajLgot.IschislStrahStajDopID = SelectedKodComboxDopSved.ID;
                                }
                                else
                                {
                                    StajLgot.IschislStrahStajDopID = null;
                                }
                            }
                        }
                        else
                        {
                            StajLgot.IschislStrahStajDopID = null;

                        }

                        // проверка КомбоБокса Льгот, связанных с установлением страховой пенсии
                        if (SelectedKodComboxPensiya != null)
                        {
                            if (StajLgot.UslDosrNaznID != SelectedKodComboxPensiya.ID)
                            {
                                if (SelectedKodComboxPensiya.ID != 0)
                                {
                                    StajLgot.UslDosrNaznID = SelectedKodComboxPensiya.ID;
                                }
                                else
                                {
                                    StajLgot.UslDosrNaznID = null;
                                }
                            }
                        }
                        else
                        {
                            StajLgot.UslDosrNaznID = null;
                        }

                        // The numeric parameters are always assigned, so nulls loaded as 0 by
                        // Controls_Insert are stored as 0.
                        StajLgot.Strah1Param = PervParamtrPerv;
                        StajLgot.Strah2Param = VtorParamtrPerv;
                        StajLgot.UslDosrNazn1Param = PervParamtrVtor;
                        StajLgot.UslDosrNazn2Param = VtorParamtrVtor;
                        StajLgot.UslDosrNazn3Param = TretParamtrVtor == null ? null : TretParamtrVtor;

                        break;
                    // Works on the new record from Load, which starts with all fields at their
                    // defaults, so each one is assigned directly.
                    case "add":
                        // NumberDop holds the number prepared in Load, unless the user has changed
                        // it.
                        StajLgot.Number = NumberDop;

                        if (SelctedKodComboxTer != null)
                        {
                            if (SelctedKodComboxTer.ID != 0)
                            {
                                StajLgot.TerrUslID = SelctedKodComboxTer.ID;

                            }
                            else
                            {
                                StajLgot.TerrUslID = null;
                            }
                        }
                        else
                        {
                            StajLgot.TerrUslID = null;
                        }



                        // In the add path nothing fills KoefNumeric until the user enters a value.
                        // When it is null or empty, the coefficient is stored as null. decimal.Parse uses
                        // the current culture, and text it cannot read throws; the catch below
                        // then logs it.
                        StajLgot.TerrUslKoef = string.IsNullOrEmpty(KoefNumeric) ? null : decimal.Parse(KoefNumeric);


                        if (SelectedKodComboxTrud != null)
                        {
                            if (SelectedKodComboxTrud.ID != 0)
                            {
                                StajLgot.OsobUslTrudaID = SelectedKodComboxTrud.ID;
                            }
                            else
                            {
                                StajLgot.OsobUslTrudaID = null;
                            }
                        }
                        else
                        {
                            StajLgot.OsobUslTrudaID = null;

                        }

                        if (SelectedKodComboxVznos != null)
                        {
                            if (SelectedKodComboxVznos.ID != 0)
                            {
                                StajLgot.IschislStrahStajOsnID = SelectedKodComboxVznos.ID;
                            }
                            else
                            {
                                StajLgot.IschislStrahStajOsnID = null;
                            }
                        }
                        else
                        {
                            StajLgot.IschislStrahStajOsnID = null;

                        }


                        if (SelectedKodComboxDopSved != null)
                        {
                            if (SelectedKodComboxDopSved.ID != 0)
                            {
                                StajLgot.IschislStrahStajDopID = SelectedKodComboxDopSved.ID;
                            }
                            else
                            {
                                StajLgot.IschislStrahStajDopID = null;
                            }
                        }
                        else
                        {
                            StajLgot.IschislStrahStajDopID = null;

                        }

                        if (SelectedKodComboxPensiya != null)
                        {
                            if (SelectedKodComboxPensiya.ID != 0)
                            {
                                StajLgot.UslDosrNaznID = SelectedKodComboxPensiya.ID;
                            }
                            else
                            {
                                StajLgot.UslDosrNaznID = null;
                            }
                        }
                        else
                        {
                            StajLgot.UslDosrNaznID = null;
                        }

                        // Same null-to-0 behaviour as in the edit path, because the numeric
                        // parameters are long values with no empty state.
                        StajLgot.Strah1Param = PervParamtrPerv;
                        StajLgot.Strah2Param = VtorParamtrPerv;
                        StajLgot.UslDosrNazn1Param = PervParamtrVtor;
                        StajLgot.UslDosrNazn2Param = VtorParamtrVtor;
                        StajLgot.UslDosrNazn3Param = TretParamtrVtor == null ? null : TretParamtrVtor;
                        break;
                }
            }

            catch (Exception ex)
            {
                // SaveBtn_Click checks this flag and returns without saving or closing, so the
                // user can correct the input.
                _getValuesFailed = true;
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        // Сохранение льготного периода в БД
        private void SaveSzv64Lgot()
        {
            // Nothing to write when Load never produced a record.
            if (StajLgot == null)
            {
                return;
            }

            // A new record still has StajOsnID 0 if Load ran before CurrentOsn was set; it is
            // linked here to the current parent.
            if (StajLgot.StajOsnID == 0 && SZV64_StajStat.CurrentOsn != null)
            {
                StajLgot.StajOsnID = SZV64_StajStat.CurrentOsn.ID;
            }

            // An ID of 0 means the row is not in the database yet, so it is inserted. Otherwise
            // the entry is marked Modified, which makes SaveChanges update every column of that
            // row.
            if (StajLgot.ID == 0)
            {
                db.StajLgot.Add(StajLgot);
            }
            else
            {
                db.Entry(StajLgot).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            }

            // Neither this method nor SaveBtn_Click catches exceptions here; a failed save throws
            // out of the command before Close, so the window stays open.
            db.SaveChanges();
        }

        // Сохранение данных на форму
        public void SaveBtn_Click()
        {
            // In the edit path only SZV64 needs a database write. For the other window types the
            // record object is already inside the parent document.
            if (action == "edit")
            {
                // getValues catches and logs its own exceptions. A failure partway through leaves
                // the window open and nothing is saved.
                getValues();
                if (_getValuesFailed)
                {
                    return;
                }

                if (TypeWindow == "SZV64")
                {
                    SaveSzv64Lgot();
                }

                // Closing follows only a successful getValues and, for SZV64, a save that did not
                // throw.
                _mainWindow.Close();
            }
            else if (action == "add")
            {
                getValues();
                if (_getValuesFailed)
                {
                    return;
                }

                // The new record is appended to the StajLgot collection of the main record at
                // INDEX_Osn in the document chosen by TypeWindow. For any other TypeWindow it is
                // added nowhere, but the window still closes.
                switch (TypeWindow)
                {
                    case "СТАЖ":
                        ODV_Stat.STAJ2017.StajOsn.ToList()[ODV_Stat.INDEX_Osn].StajLgot.Add(StajLgot);
                        break;
                    case "ИСХ":
                        ODV_Stat.ISH2017.StajOsn.ToList()[ODV_Stat.INDEX_Osn].StajLgot.Add(StajLgot);
                        break;
                    case "КОРР":
                        ODV_Stat.KORR2017.StajOsn.ToList()[ODV_Stat.INDEX_Osn].StajLgot.Add(StajLgot);
                        break;
                    case "РСВ":
                        RSW2014_Stat.IndSved.StajOsn.ToList()[ODV_Stat.INDEX_Osn].StajLgot.Add(StajLgot);
                        break;
                    case "SZV64":
                        SaveSzv64Lgot();
                        break;
                }

                _mainWindow.Close();
            }
        }

        /// <summary>
        /// Loads each lookup table in full and wraps every row's Code and ID in a CustomItem, in
        /// the order the query returns them. No empty item is added. An exception stops the filling
        /// at that table, leaving that collection and the ones after it incomplete, and is logged.
        /// </summary>
        public void GetData()
        {
            try
            {
                foreach (var item in db.TerrUsl.ToList())
                {
                    CustomItem temp = new CustomItem()
                    {
                        Code = item.Code,
                        ID = item.ID
                    };

                    KodComboxTer.Add(temp);
                }

                foreach (var item in db.OsobUslTruda.ToList())
                {
                    CustomItem temp = new CustomItem()
                    {
                        Code = item.Code,
                        ID = item.ID
                    };

                    KodComboxTrud.Add(temp);
                }

                // Filled from KodVred_2, the same table that Controls_Insert and the KodVred
                // dialog use for the KodComboxSpisok2 text.
                foreach (var item in db.KodVred_2.ToList())
                {
                    CustomItem temp = new CustomItem()
                    {
                        Code = item.Code,
                        ID = item.ID
                    };

                    KodComboxSpisok.Add(temp);
                }

                foreach (var item in db.IschislStrahStajDop.ToList())
                {
                    CustomItem temp = new CustomItem()
                    {
                        Code = item.Code,
                        ID = item.ID
                    };

                    KodComboxDopSved.Add(temp);
                }

                // KodComboxVznos is filled from IschislStrahStajOsn, and its selection is stored
                // in IschislStrahStajOsnID; KodComboxDopSved above maps to IschislStrahStajDopID.
                foreach (var item in db.IschislStrahStajOsn.ToList())
                {
                    CustomItem temp = new CustomItem()
                    {
                        Code = item.Code,
                        ID = item.ID
                    };

                    KodComboxVznos.Add(temp);
                }

                foreach (var item in db.UslDosrNazn.ToList())
                {
                    CustomItem temp = new CustomItem()
                    {
                        Code = item.Code,
                        ID = item.ID
                    };

                    KodComboxPensiya.Add(temp);
                }

                // Kod is filled from SpecOcenkaUslTruda; getValues copies no selection from it
                // into the record.
                foreach (var item in db.SpecOcenkaUslTruda.ToList())
                {
                    CustomItem temp = new CustomItem()
                    {
                        Code = item.Code,
                        ID = item.ID
                    };

                    Kod.Add(temp);
                }

            }

            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
    }
}
