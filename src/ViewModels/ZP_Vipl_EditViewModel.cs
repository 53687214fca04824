/*
 * Backs the dialog for one payment entry: a payment type chosen through a separate dictionary form
 * and a sum, saved by appending a FormsZP_Razd_1_ZP_vipl to the static
 * FormsZP_Razd_1_ZP_Stat.vipList. The Dic command opens the payment dictionary form with
 * Get_Dictionaries as its callback, which copies the chosen entry from the static
 * DictionariesModel into the displayed text and VidVipID. For "edit", load finds the
 * DictionaryViplati row by the item's ViplataID to rebuild that text and copies the sum. Save
 * checks that both fields are filled, marks missing ones red, then appends, sets
 * FormsOptions.isSaveBtn and calls CloseAction.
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
    public class ZP_Vipl_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Queried only when loading an "edit" item.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();
        private IDialogService _dialogService;
        private Window _mainWindow;

        public string Action { get; set; }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        public ReactiveCommand<Unit, Unit> Dic { get; }

        public ReactiveCommand<Unit, Unit> closeBtn { get; }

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

        private string _VidVipColor = "Gray";
        public string VidVipColor
        {
            get { return this._VidVipColor; }
            set
            {
                this._VidVipColor = value;
                OnPropertyChanged("VidVipColor");
            }
        }

        private string _SummaColor = "Gray";
        public string SummaColor
        {
            get { return _SummaColor; }
            set
            {
                _SummaColor = value;
                OnPropertyChanged("SummaColor");
            }
        }

        private long _FiksChast;
        public long FiksChast
        {
            get { return _FiksChast; }
            set
            {
                _FiksChast = value;
                OnPropertyChanged("FiksChast");
            }
        }

        private decimal? _Summa;
        public decimal? Summa
        {
            get { return _Summa; }
            set
            {
                _Summa = value;
                OnPropertyChanged("Summa");
            }
        }

        /// <summary>
        /// Holds the ID that save writes as ViplataID; it has no change notification because
        /// nothing displays it.
        /// </summary>
        public long VidVipID { get; set; }

        /// <summary>
        /// The displayed payment type text, in the form Code, " - ", Name; validation treats null
        /// as nothing chosen.
        /// </summary>
        private string _VidVip;
        public string VidVip
        {
            get { return _VidVip; }
            set
            {
                _VidVip = value;
                OnPropertyChanged("VidVip");
            }
        }


        public Action CloseAction { get; set; }

        public ZP_Vipl_EditViewModel(Window mainWindow, string action = "", FormsZP_Razd_1_ZP_vipl item = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                Dic = ReactiveCommand.Create(Dic_Click);
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);
                ZP_Vipl_EditViewModel_Load(action, item);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void ZP_Vipl_EditViewModel_Load(string act, FormsZP_Razd_1_ZP_vipl item)
        {
            try
            {
                Action = act;

                switch (this.Action)
                {
                    case "add":

                        break;

                    case "edit":

                        // With no row for the item's ViplataID, item_viplati is null, the next
                        // line throws, and the exception is logged, leaving the type and sum
                        // empty.
                        DictionaryViplati item_viplati = db.DictionaryViplati.Where(x => x.ID == item.ViplataID).FirstOrDefault();
                        VidVip = item_viplati.Code + " - " + item_viplati.Name;
                        VidVipID = item_viplati.ID;

                        Summa = item.Sum;

                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        
        public void SaveBtn_Click()
        {
            try
            {
                if (validation())
                {
                    if (FormsZP_Razd_1_ZP_Stat.vipList == null)
                    {
                        FormsZP_Razd_1_ZP_Stat.vipList = new System.Collections.Generic.List<FormsZP_Razd_1_ZP_vipl>();
                    }

                    // Summa.Value cannot throw here because validation has already rejected a null
                    // sum.
                    FormsZP_Razd_1_ZP_vipl item = new FormsZP_Razd_1_ZP_vipl()
                    {
                        ViplataID = VidVipID,
                        Sum = Summa.Value
                    };

                    FormsZP_Razd_1_ZP_Stat.vipList.Add(item);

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

        private bool validation()
        {
            bool valid = true;

            // The text is null only until a type is chosen; the callback always builds a non-null
            // string, even when both dictionary parts are empty.
            if (VidVip == null)
            {
                VidVipColor = "Red";
                valid = false;
            }

            // Only an empty sum fails; 0 and negative amounts are accepted.
            if (Summa == null)
            {
                SummaColor = "Red";
                valid = false;
            }

            return valid;       
        }

        #region MODELS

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


        #region "FUNKTIONS"

        private void Dic_Click() 
        {
            // Get_Dictionaries is passed as the callback that runs once a payment type is chosen
            // in the dictionary form.
            _dialogService.ShowDialog_ViplatiFrm(_mainWindow, Get_Dictionaries);
        }

        public void Get_Dictionaries() 
        {
            // Reads the choice from the static DictionariesModel, so it relies on the dictionary
            // form having filled those fields before the callback runs.
            VidVip = DictionariesModel.ITEM1 + " - " + DictionariesModel.ITEM2;
            VidVipID = DictionariesModel.ID;
        }
        #endregion

        

    }
}
