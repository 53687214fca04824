/*
 * Backs a dialog that picks a code from the DictionarySpecCh table and a decimal count, then
 * appends them as a FormsZP_Razd_1_ZP_schr entry to the static FormsZP_Razd_1_ZP_Stat.schrList.
 * Load fills Spech with one display row per dictionary row, with no blank first row, and for
 * "edit" preselects the item's code and copies its count. Save validates, appends, sets
 * FormsOptions.isSaveBtn and calls CloseAction, which the view must assign first. Exceptions in
 * the constructor, load and save are only logged, with no message to the user.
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

namespace PU.ViewModels 
{
    public class ZP_Schr_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Read once, during load, to list the dictionary rows.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        private IDialogService _dialogService;
        private Window _mainWindow;
        public FormsZP_Razd_1_ZP_schr SCHR;


        /// <summary>
        /// Must be assigned by the view before save or close; both call Invoke on it directly.
        /// </summary>
        public Action CloseAction { get; set; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        public string Action { get; set; }


        public ZP_Schr_EditViewModel(Window mainWindow, string action = "", FormsZP_Razd_1_ZP_schr item = null) 
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);
                ZP_Schr_Edit_Load(action, item);
            }
            catch (Exception ex) 
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Validation sits inside the try here, so any exception from it or the append is only
        /// logged and the dialog stays open.
        /// </summary>
        private void SaveBtn_Click() 
        {
            try
            {
                if (validation())
                {
                    // The shared list is created on first use.
                    if (FormsZP_Razd_1_ZP_Stat.schrList == null)
                    {
                        FormsZP_Razd_1_ZP_Stat.schrList = new System.Collections.Generic.List<FormsZP_Razd_1_ZP_schr>();
                    }

                    // Count is taken as is from the bound spinner value; it is not range-checked
                    // before being stored.
                    FormsZP_Razd_1_ZP_schr item = new FormsZP_Razd_1_ZP_schr()
                    {
                        Code = SelectedSpech.Code,
                        Count = NumericUpDownValue,
                    };

                    FormsZP_Razd_1_ZP_Stat.schrList.Add(item);

                    FormsOptions.isSaveBtn = true;
                    CloseAction.Invoke();
                }               
            }
            catch (Exception ex) 
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void closeBtn_Click() 
        {
            CloseAction.Invoke();
        }

        private void ZP_Schr_Edit_Load(string act, FormsZP_Razd_1_ZP_schr items) 
        {
            try
            {
                // Each row gets a display text of Code, " - ", Name, which ToString returns for
                // the list.
                foreach (var spech in db.DictionarySpecCh.ToList())
                {
                    DictionarySpecChCustom custom = new DictionarySpecChCustom()
                    {
                        Code = spech.Code,
                        ID = spech.ID,
                        Name = spech.Name,
                        total = spech.Code + " - " + spech.Name
                    };
                    Spech.Add(custom);
                }

                // Action is set only after the list is filled, so the "edit" lookup below can
                // search Spech.
                Action = act;

                switch (this.Action)
                {
                    case "add":
                        break;
                   
                    case "edit":

                        // FirstOrDefault gives null when no row has the item's Code, which leaves
                        // the selection empty and makes save fail validation.
                        SelectedSpech = Spech.Where(x => x.Code == items.Code).FirstOrDefault();
                        NumericUpDownValue = items.Count;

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

            // Only the code is checked; a count of 0 or a negative count is accepted.
            if (SelectedSpech == null)
            {
                valid = false;
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Необходимо выбрать Код!", "Ok");
            }

            return valid;
       }




        #region Bindings

        /// <summary>
        /// Row type for the code list, separate from the same-named nested types of the other
        /// dialogs.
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

        /// <summary>
        /// Defaults to 0 in "add" mode, since load only sets it for "edit".
        /// </summary>
        private decimal _NumericUpDownValue;
        public decimal NumericUpDownValue
        {
            get { return this._NumericUpDownValue; }
            set
            {
                this._NumericUpDownValue = value;
                OnPropertyChanged("NumericUpDownValue");
            }
        }

        #endregion


    }
}
