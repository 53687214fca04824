/*
 * Backs a dialog that picks a code from the DictionarySOUZ table and a numeric index, then appends
 * them as a FormsZP_Razd_1_ZP_souz entry to the static FormsZP_Razd_1_ZP_Stat.souzList. The
 * constructor wires the save and close commands and then runs the load, which fills Spech and, for
 * "edit", preselects the given item's code and index. Save runs validation first, then appends,
 * sets FormsOptions.isSaveBtn and calls CloseAction, which the view must assign before either
 * command runs. Errors in load and save are written to the log and not rethrown; save also shows
 * them in a message box.
 */
using System.Linq;
using System.Collections.ObjectModel;
using PU.Models;
using PU.Services;
using PU.Classes;
using Avalonia.Controls;
using ReactiveUI;
using System;
using System.ComponentModel;
using System.Reactive;
using System.Reflection;
using System.Collections.Generic;

namespace PU.ViewModels
{
    public class ZP_SOUZ_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// The context is created with the view model and is read only once, during load, to list
        /// the dictionary rows.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        private IDialogService _dialogService;
        private Window _mainWindow;
        public FormsZP_Razd_1_ZP_schr SCHR;

        public string Action { get; set; }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        private DictionarySpecChCustom _SelectedSpech;
        public DictionarySpecChCustom SelectedSpech
        {
            get { return this._SelectedSpech; }
            set
            {
                this._SelectedSpech = value;
                OnPropertyChanged("SelectedSpech");
            }
        }

        private ObservableCollection<DictionarySpecChCustom> _Spech = new ObservableCollection<DictionarySpecChCustom>();
        public ObservableCollection<DictionarySpecChCustom> Spech
        {
            get { return this._Spech; }
            set
            {
                this._Spech = value;
                OnPropertyChanged("Spech");
            }
        }

        /// <summary>
        /// Colour names are bound as strings; they start as "Gray", and validation switches them to
        /// "Red" for the field that failed.
        /// </summary>
        private string _SpechColor = "Gray";
        public string SpechColor
        {
            get { return this._SpechColor; }
            set
            {
                this._SpechColor = value;
                OnPropertyChanged("SpechColor");
            }
        }

        private string _souzNumDDLColor = "Gray";
        public string souzNumDDLColor
        {
            get { return this._souzNumDDLColor; }
            set
            {
                this._souzNumDDLColor = value;
                OnPropertyChanged("souzNumDDLColor");
            }
        }

        /// <summary>
        /// Stored as long but cast to byte on save, so only values from 0 to 255 survive the
        /// conversion unchanged.
        /// </summary>
        private long _SelectedInd;
        public long SelectedInd 
        {
            get { return _SelectedInd; }
            set { _SelectedInd = value; OnPropertyChanged("SelectedInd"); }
        }
        /// <summary>
        /// Must be set by the view before save or close runs; Invoke on a null delegate throws
        /// NullReferenceException.
        /// </summary>
        public Action CloseAction { get; set; }


        #region "CONSTRUCTORS"

        /// <summary>
        /// Exceptions from load are caught here as well, so a failure part way through leaves Spech
        /// partly filled and the dialog still opens.
        /// </summary>
        public ZP_SOUZ_EditViewModel(Window mainWindow, string action = "", FormsZP_Razd_1_ZP_souz item = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);

                ZP_SOUZ_Edit_Load(action, item);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        #endregion


        #region FUNCTIONS

        public void SaveBtn_Click()
        {
            // Validation runs outside the try and shows its own message, so only the append and
            // close steps reach the error dialog below.
            if (validation())
            {
                try
                {
                    // The shared list is created on first use, so the first saved entry does not
                    // need it set up elsewhere.
                    if (FormsZP_Razd_1_ZP_Stat.souzList == null)
                    {
                        FormsZP_Razd_1_ZP_Stat.souzList = new System.Collections.Generic.List<FormsZP_Razd_1_ZP_souz>();
                    }

                    // A new entry is appended whether Action is "add" or "edit"; the list is never
                    // searched or replaced here.
                    FormsZP_Razd_1_ZP_souz item = new FormsZP_Razd_1_ZP_souz()
                    {
                        Code = SelectedSpech.Code,
                        Num = (byte)SelectedInd,
                    };

                    FormsZP_Razd_1_ZP_Stat.souzList.Add(item);

                    // The shared flag is set only on this path; the close button leaves it as it
                    // was.
                    FormsOptions.isSaveBtn = true;
                    CloseAction.Invoke();
                }
                catch (Exception ex)
                {
                    log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "При сохранении данных произошла ошибка!", ex.ToString(), "Ok");
                }               
            }
        }

        private void closeBtn_Click()
        {
            CloseAction.Invoke();
        }

        private void ZP_SOUZ_Edit_Load(string act, FormsZP_Razd_1_ZP_souz items)
        {
            try
            {
                Action = act;

                List<DictionarySOUZ> listsouz = db.DictionarySOUZ.ToList();

                // This blank row with Code "0" is put first in the list; because its Code is "0"
                // and not null, choosing it passes validation.
                DictionarySpecChCustom itemnull = new DictionarySpecChCustom()
                {
                    Code = "0",
                    ID = 0,
                    Name = "",
                    total = "0"
                };
                Spech.Add(itemnull);

                // Each dictionary row becomes a display row whose total is Code, " - ", Name, e.g.
                // Code "0" and Name "" would read "0 - ".
                foreach (DictionarySOUZ lsz in listsouz)
                {
                    DictionarySpecChCustom custom = new DictionarySpecChCustom()
                    {
                        Code = lsz.Code,
                        ID = lsz.ID,
                        Name = lsz.Name,
                        total = lsz.Code + " - " + lsz.Name
                    };
                    Spech.Add(custom);
                }
                
                switch (this.Action)
                {
                    case "add":

                        break;
                    
                    case "edit":

                        // FirstOrDefault leaves SelectedSpech null when no row has the item's
                        // Code; a null item in "edit" throws and the exception is logged.
                        SelectedSpech = Spech.Where(x => x.Code == items.Code).FirstOrDefault();
                        SelectedInd = items.Num;

                        break;
                }

            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private bool validation()
        {
            bool valid = true;

            // Both checks always run, so both fields can turn red at once, but only a missing code
            // shows a message box.
            if (SelectedSpech == null || SelectedSpech.Code == null)
            {
                valid = false;
                SpechColor = "Red";
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Необходимо выбрать Код!", "Ok");
            }

            if (SelectedInd<0)
            {
                valid = false;
                souzNumDDLColor = "Red";
            }
            
            return valid;
        }

        #endregion


        #region MODELS

        /// <summary>
        /// Row type for the code list; ToString returns total so a control showing the object
        /// without a template displays "Code - Name".
        /// </summary>
        public class DictionarySpecChCustom
        {
            public long ID { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
            public string total { get; set; }
            public override string ToString()
            {
                return total;
            }
        }
        #endregion

    }
}
