/*
 * Backs a dialog that edits one ISV record. When the shared form action is "edit", the record's
 * fields are loaded into bindable properties. The user can pick an OKWED code through a dictionary
 * dialog, and a final rate is recomputed whenever the tariff, discount or surcharge changes. On
 * save, the input is validated, the properties are copied back into the record and the record is
 * appended to the shared static list Classes.FormsOSS_Stat.ISV. State passes to and from other
 * forms through static Classes.FormsOptions fields (Action, DictionarieAction, isSaveBtn), and the
 * view must assign CloseAction before the save or close command runs.
 */
using Avalonia.Controls;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Text.RegularExpressions;
using ValidationService = PU.Services.ValidationService;

namespace PU.ViewModels
{
    public class ISV_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Created in the constructor; used only to open the OKWED dictionary dialog.
        /// </summary>
        private Services.IDialogService _dialogService;
        public ReactiveCommand<Unit, Unit> okwedBtn { get; }
        public ReactiveCommand<Unit, Unit> saveBtn { get; }

        /// <summary>
        /// Invoked after a successful save and by the close command; the view has to set it, since
        /// nothing here does.
        /// </summary>
        public Action CloseAction { get; set; }

        /// <summary>
        /// Copied from Classes.FormsOptions.Action in Load; only "edit" fills the properties, and
        /// any other value leaves the defaults.
        /// </summary>
        public string action { get; set; }

        private Window _mainWindow;

        /// <summary>
        /// The record that save writes into; in edit mode Load replaces it with the item passed to
        /// the constructor.
        /// </summary>
        public Models.FormsOSS_2023_ISV ISV = new Models.FormsOSS_2023_ISV();

        /// <summary>
        /// Used here only to look up the chosen OKWED dictionary row by ID.
        /// </summary>
        private Models.pu6Entities db = new Models.pu6Entities();

        public List<Models.FormsOSS_2023_ISV> ISV_List = new List<Models.FormsOSS_2023_ISV>();

        private Services.Logging log = new Services.Logging();

        /// <summary>
        /// Collects validation messages: Validation clears and refills it, and Show displays
        /// whatever it currently holds.
        /// </summary>
        public Services.ValidationService val = new ValidationService();
        public long id { get; set; }

        /// <summary>
        /// Every colour starts as DimGray, and the text setters below only ever set it back to
        /// DimGray.
        /// </summary>
        string _regnumBox_Color = "DimGray";
        string _okwedDDL_Color = "DimGray";
        string _innTextBox_Color = "DimGray";
        string _regnumBox = "";
        string _okwedDDL = "";
        string _innTextBox = "";
        string _kppTextBox = "";
        int _allSpin = 0;
        int _invSpin = 0;
        decimal _FromStartRab = 0;
        decimal _FirstRab = 0;
        decimal _SecondRab = 0;
        decimal _ThirdRab = 0;
        decimal _FromStartInv = 0;
        decimal _FirstInv = 0;
        decimal _SecondInv = 0;
        decimal _ThirdInv = 0;
        /// <summary>
        /// Tariff, surcharge and discount feed finalSpinEditor, which is derived from them and
        /// never read back into the record.
        /// </summary>
        decimal _tarifSpinEditor = 0;
        decimal _raiseSpinEditor = 0;
        decimal _discSpinEditor = 0;
        decimal _finalSpinEditor = 0;

        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        /// <summary>
        /// The window and dialog service are stored first, then Load fills the properties, and the
        /// commands are created last; an exception at any step is logged and the later steps are
        /// skipped, so the commands can stay null.
        /// </summary>
        public ISV_EditViewModel(Window mainWindow, Models.FormsOSS_2023_ISV item)
        {
            try
            {
                _mainWindow = mainWindow;

                _dialogService = new Services.DialogService();

                Load(item);

                okwedBtn = ReactiveCommand.Create(okwedBtn_Click);
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message); ;
            }
        }

        public void Load(Models.FormsOSS_2023_ISV items)
        {
            // Read outside the try, from shared static state that the opening form must set before
            // constructing this view model.
            action = Classes.FormsOptions.Action;
            
            try
            {                
                switch (action)
                {                    
                    // Adding keeps the new empty record, empty strings and zeros.
                    case "add":                        

                        break;

                    case "edit":

                        ISV = items;

                        regnumBox = ISV.RegNum;
                        innTextBox = ISV.INN;
                        kppTextBox = ISV.KPP;
                        okwedDDL = ISV.OKWED;
                                              
                        
                        // Record fields that are null load as 0, so the spin editors always get a
                        // number.
                        allSpin =(int) (ISV.RabAll != null? ISV.RabAll : 0);
                        invSpin = (int)(ISV.RabInv != null? ISV.RabInv : 0);
                        FromStartRab = ISV.FromStartRab != null?  (decimal) ISV.FromStartRab : 0 ;
                        FirstRab = ISV.FirstRab != null? (decimal) ISV.FirstRab : 0;
                        SecondRab = ISV.SecondRab != null? (decimal) ISV.SecondRab : 0;
                        ThirdRab = ISV.ThirdRab != null? (decimal) ISV.ThirdRab : 0;
                        FromStartInv = ISV.FromStartInv != null? (decimal) ISV.FromStartInv : 0;
                        FirstInv = ISV.FirstInv != null? (decimal) ISV.FirstInv : 0;
                        SecondInv = ISV.SecondInv != null? (decimal) ISV.SecondInv : 0;
                        ThirdInv = ISV.ThirdInv != null? (decimal) ISV.ThirdInv : 0;

                        tarifSpinEditor = ISV.Tarif!=null? (decimal) ISV.Tarif : 0;
                        discSpinEditor = ISV.Discount != null ? (decimal)ISV.Discount : 0;
                        raiseSpinEditor = ISV.Raise != null? (decimal) ISV.Raise : 0;
                        // Each setter above already recomputed the result; this gives it from all
                        // three final inputs. Example: tariff 2.5, discount 10, surcharge 0 gives
                        // 2.5 * (100 - 10 + 0) / 100 = 2.25.
                        finalSpinEditor = (tarifSpinEditor * (100 - discSpinEditor + raiseSpinEditor)) / 100;

                        break;
                }
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message); ;
            }
        }

        /// <summary>
        /// Sets the shared flags the dictionary dialog reads, overwriting Action with "selection",
        /// then opens it with After_okwedBtn_Click as the callback.
        /// </summary>
        private void okwedBtn_Click()
        {
            Classes.FormsOptions.DictionarieAction = "DictionaryOKWED";
            Classes.FormsOptions.Action = "selection";
            _dialogService.ShowDialog_Diction3(_mainWindow, After_okwedBtn_Click, "");
        }

        /// <summary>
        /// Runs when the dictionary dialog returns. If the dialog set isSaveBtn, the row whose ID
        /// equals Classes.Transport.ID supplies the code; otherwise the current validation messages
        /// are shown.
        /// </summary>
        public void After_okwedBtn_Click()
        {
            try
            {
                if (Classes.FormsOptions.isSaveBtn)
                {
                    var rec = db.DictionaryOKWED.Where(x => x.ID == Classes.Transport.ID).FirstOrDefault();

                    okwedDDL = rec.Code;

                }
                else
                {
                    val.Show(_mainWindow);
                }

                // Cleared so the next dialog that checks the flag starts from false.
                Classes.FormsOptions.isSaveBtn = false;

            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message); ;
            }
        }

        /// <summary>
        /// The three change handlers share one formula and are called from the tariff, discount and
        /// surcharge setters.
        /// </summary>
        private void tarifSpinEditor_ValueChanged()
        {
            finalSpinEditor = (tarifSpinEditor * (100 - discSpinEditor + raiseSpinEditor)) / 100;
        }

        private void discSpinEditor_ValueChanged()
        {
            finalSpinEditor = (tarifSpinEditor * (100 - discSpinEditor + raiseSpinEditor)) / 100;
        }

        private void raiseSpinEditor_ValueChanged()
        {
            finalSpinEditor = (tarifSpinEditor * (100 - discSpinEditor + raiseSpinEditor)) / 100;
        }

        /// <summary>
        /// Saves only when Validation passes; otherwise the collected messages are shown and the
        /// dialog stays open.
        /// </summary>
        private void saveBtn_Click()
        {
            try
            {
                //Валидация
                if (Validation())
                {
                    // The shared list is created on first save if no one has created it yet.
                    if (Classes.FormsOSS_Stat.ISV == null)
                    {
                        Classes.FormsOSS_Stat.ISV = new List<Models.FormsOSS_2023_ISV>();
                    }

                    ISV.RegNum = regnumBox;
                    // Null text is stored as an empty string; RegNum needs no such guard because
                    // Validation rejects a blank value.
                    ISV.INN = innTextBox != null ? innTextBox : "";
                    ISV.KPP = kppTextBox != null ? kppTextBox : "";
                    ISV.OKWED = okwedDDL != null ? okwedDDL : "";
                    ISV.RabAll = allSpin;
                    // A zero here is stored only when the entry already holds a value, so a new
                    // entry keeps the field empty. The same applies to the discount and surcharge below.
                    if (invSpin > 0 || ISV.RabInv != null)
                    {
                        ISV.RabInv = invSpin;
                    }
                    ISV.Tarif = tarifSpinEditor;
                    if (discSpinEditor > 0 || ISV.Discount != null)
                    {
                        ISV.Discount = discSpinEditor;
                    }
                    if (raiseSpinEditor > 0 || ISV.Raise != null)
                    {
                        ISV.Raise = raiseSpinEditor;
                    }
                    
                    // Each value is formatted and parsed with the current culture, so the stored
                    // decimal equals the property.
                    ISV.FromStartRab = decimal.Parse(FromStartRab.ToString());
                    ISV.FirstRab = decimal.Parse(FirstRab.ToString());                    
                    ISV.SecondRab =  decimal.Parse(SecondRab.ToString());                    
                    ISV.ThirdRab =  decimal.Parse(ThirdRab.ToString());                    
                    ISV.FromStartInv =  decimal.Parse(FromStartInv.ToString());                     
                    ISV.FirstInv =  decimal.Parse(FirstInv.ToString());                     
                    ISV.SecondInv =  decimal.Parse(SecondInv.ToString());                     
                    ISV.ThirdInv =  decimal.Parse(ThirdInv.ToString());

                    // The flag is set before closing so the opening form can tell a save from a
                    // plain close; in edit mode the same record object is also appended to the
                    // list.
                    Classes.FormsOptions.isSaveBtn = true;
                    Classes.FormsOSS_Stat.ISV.Add(ISV);

                    CloseAction();
                }
                else
                {
                    val.Show(_mainWindow);
                }
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message); ;
            }
        }

        /// <summary>
        /// Runs every check rather than stopping at the first failure, so one call can add several
        /// messages to val.
        /// </summary>
        public bool Validation()
        {
            val.Clear();
            bool Validation = true;

            

            // Accepts either 3-3-6 digits with hyphens, such as 123-456-789012, or exactly 10
            // digits with no separators.
            if (String.IsNullOrWhiteSpace(regnumBox) || (!Regex.IsMatch(regnumBox, @"^\d{3}-\d{3}-\d{6}$") && !Regex.IsMatch(regnumBox, @"^\d{10}$")))
            {
                val.Add("Некорректный Регистрационный номер!");
                Validation = false;
            }
            // Empty only; a value made of spaces would pass this check.
            if (String.IsNullOrEmpty(okwedDDL))
            {
                val.Add("Необходимо выбрать Код по ОКВЭД!");
                Validation = false;
            }
            // Blank or whitespace-only gives the "required" message; otherwise the untrimmed text
            // must be 10 or 12 digits, so " 1234567890" (11 characters) fails.
            if (String.IsNullOrEmpty(innTextBox?.Trim()))
            {
                val.Add("Необходимо указать ИНН!");
                Validation = false;
            }
            else if ((innTextBox.Length != 10 && innTextBox.Length != 12) || !Regex.IsMatch(innTextBox, @"^\d+$"))
            {
                val.Add("Некорректный ИНН!");
                Validation = false;
            }
            // KPP is optional, but when given it must be exactly 9 digits.
            if (!String.IsNullOrEmpty(kppTextBox?.Trim()))
            {
                if (!Regex.IsMatch(kppTextBox, @"^\d+$") || kppTextBox.Length != 9)
                {
                    val.Add("Некорректный КПП!");
                    Validation = false;
                }
            }

            return Validation;
        }

        /// <summary>
        /// Closes without touching isSaveBtn or the shared list.
        /// </summary>
        private void closeBtn_Click()
        {
            CloseAction();
        }

        #region

        public string regnumBox_Color
        {
            get { return _regnumBox_Color; }
            set { _regnumBox_Color = value; OnPropertyChanged(nameof(regnumBox_Color)); }
        }

        public string okwedDDL_Color
        {
            get { return _okwedDDL_Color; }
            set { _okwedDDL_Color = value; OnPropertyChanged(nameof(okwedDDL_Color)); }
        }

        public string innTextBox_Color
        {
            get { return _innTextBox_Color; }
            set { _innTextBox_Color = value; OnPropertyChanged(nameof(innTextBox_Color)); }
        }

        /// <summary>
        /// A non-empty value resets the colour to DimGray; null or empty leaves the colour as it
        /// was.
        /// </summary>
        public string regnumBox
        {
            get { return _regnumBox; }
            set
            {
                _regnumBox = value; OnPropertyChanged(nameof(regnumBox));
                if (regnumBox != null && regnumBox != "")
                {
                    regnumBox_Color = "DimGray";
                }
            }
        }

        public string okwedDDL
        {
            get { return _okwedDDL; }
            set
            {
                _okwedDDL = value; OnPropertyChanged(nameof(okwedDDL));
                if (okwedDDL != null && okwedDDL != "")
                {
                    okwedDDL_Color = "DimGray";
                }
            }
        }

        public string innTextBox
        {
            get { return _innTextBox; }
            set
            {
                _innTextBox = value; OnPropertyChanged(nameof(innTextBox));
                if (innTextBox != null && innTextBox != "")
                {
                    innTextBox_Color = "DimGray";
                }
            }
        }

        /// <summary>
        /// Total workers; always written to RabAll on save, zero included.
        /// </summary>
        public int allSpin
        {
            get { return _allSpin; }
            set { _allSpin = value; OnPropertyChanged(nameof(allSpin)); }
        }
        public string kppTextBox { get { return _kppTextBox; } set { _kppTextBox = value; OnPropertyChanged(nameof(kppTextBox)); } }
        public int invSpin { get { return _invSpin; } set { _invSpin = value; OnPropertyChanged(nameof(invSpin)); } }

        public decimal FromStartRab { get { return _FromStartRab; } set { _FromStartRab = value; OnPropertyChanged(nameof(FromStartRab)); } }
        public decimal FirstRab { get { return _FirstRab; } set { _FirstRab = value; OnPropertyChanged(nameof(FirstRab)); } }
        public decimal SecondRab { get { return _SecondRab; } set { _SecondRab = value; OnPropertyChanged(nameof(SecondRab)); } }
        public decimal ThirdRab { get { return _ThirdRab; } set { _ThirdRab = value; OnPropertyChanged(nameof(ThirdRab)); } }
        public decimal FromStartInv { get { return _FromStartInv; } set { _FromStartInv = value; OnPropertyChanged(nameof(FromStartInv)); } }
        public decimal FirstInv { get { return _FirstInv; } set { _FirstInv = value; OnPropertyChanged(nameof(FirstInv)); } }
        public decimal SecondInv { get { return _SecondInv; } set { _SecondInv = value; OnPropertyChanged(nameof(SecondInv)); } }
        public decimal ThirdInv { get { return _ThirdInv; } set { _ThirdInv = value; OnPropertyChanged(nameof(ThirdInv)); } }
        /// <summary>
        /// Each of these setters raises its own change and then recomputes finalSpinEditor, which
        /// raises a change for the result too.
        /// </summary>
        public decimal tarifSpinEditor { get { return _tarifSpinEditor; } set { _tarifSpinEditor = value; OnPropertyChanged(nameof(tarifSpinEditor)); tarifSpinEditor_ValueChanged(); } }
        public decimal raiseSpinEditor { get { return _raiseSpinEditor; } set { _raiseSpinEditor = value; OnPropertyChanged(nameof(raiseSpinEditor)); raiseSpinEditor_ValueChanged(); } }
        public decimal discSpinEditor { get { return _discSpinEditor; } set { _discSpinEditor = value; OnPropertyChanged(nameof(discSpinEditor)); discSpinEditor_ValueChanged(); } }
        public decimal finalSpinEditor { get { return _finalSpinEditor; } set { _finalSpinEditor = value; OnPropertyChanged(nameof(finalSpinEditor)); } }
        #endregion
    }
}
