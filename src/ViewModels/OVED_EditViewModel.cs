/*
 * A dialog view model that edits one FormsOSS_2023_VED row. Load_Form reads the shared
 * FormsOptions.Action value: "add" keeps a fresh row, and "edit" copies the passed item into
 * bindable properties. Property setters form a chain. Tarif, discount and raise recompute
 * finalSpinEditor, and that setter, like each period amount setter, calls RecalcIsv to refresh the
 * five Is values. The lookup buttons open dialogs whose callbacks read the shared Transport.ID.
 * Save validates, copies the properties back into VED, appends it to the static FormsOSS_Stat.OVED
 * list, sets FormsOptions.isSaveBtn and closes the window.
 */
using System;
using Avalonia.Controls;
using System.Linq;
using PU.Models;
using PU.Services;
using ReactiveUI;
using PU.Classes;
using System.Collections.Generic;
using System.Data;

namespace PU.ViewModels
{
    public class OVED_EditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        /// <summary>
        /// This database context lives as long as the view model and serves the OKWED name lookups
        /// and the department lookup.
        /// </summary>
        pu6Entities db = new pu6Entities();

        /// <summary>
        /// In add mode this stays the fresh instance; in edit mode Load_Form replaces it with the
        /// passed item, and saveBtn_Click writes the form values into whichever object it holds.
        /// </summary>
        public FormsOSS_2023_VED VED = new FormsOSS_2023_VED();

        private Avalonia.Controls.Window _mainWindow;

        Logging log = new Logging();
        /// <summary>
        /// Validation fills this with messages, and saveBtn_Click shows them over the main window
        /// when saving is refused.
        /// </summary>
        public ValidationService val = new ValidationService();

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> okwedBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> depBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> saveBtn { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> closeBtn { get; }

        public Action CloseAction { get; set; }

        public string action { get; set; }
        public long id { get; set; }

        private int _SelectedTypeDDL;
        private string _okwedTextBox;
        private string _okwedDDL;
        private string _depTextBox;
        private decimal _FromStart;
        private decimal _OnStart;
        private decimal _First;
        private decimal _Second;
        private decimal _Third;
        private decimal _FromStartInv;
        private decimal _OnStartInv;
        private decimal _FirstInv;
        private decimal _SecondInv;
        private decimal _ThirdInv;
        /// <summary>
        /// These Is backing fields hold values derived by RecalcIsv; their own setters do not
        /// trigger any recalculation.
        /// </summary>
        private decimal _IsFromStart;
        private decimal _IsOnStart;
        private decimal _IsFirst;
        private decimal _IsSecond;
        private decimal _IsThird;
        private decimal _tarifSpinEditor;
        private decimal _discSpinEditor;
        private decimal _raiseSpinEditor;
        private decimal _finalSpinEditor;
        /// <summary>
        /// DimGray is the starting colour, and the text setters below reset to it whenever a
        /// non-empty value arrives.
        /// </summary>
        private string _okwedTextBox_Color = "DimGray";
        private string _okwedDDL_Color = "DimGray";
        private string _depTextBox_Color = "DimGray";
        private bool _DiscRaiseEnabled = true;

        /// <summary>
        /// Any exception raised while building the commands or loading the form is logged with the
        /// class and method name and then swallowed, so construction never throws.
        /// </summary>
        public OVED_EditViewModel(Avalonia.Controls.Window mainWindow, FormsOSS_2023_VED item)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                okwedBtn = ReactiveCommand.Create(okwedBtn_Click);
                depBtn = ReactiveCommand.Create(depBtn_Click);
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);

                Load_Form(item);
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void Load_Form(FormsOSS_2023_VED items)
        {
            // The mode is read once from the static FormsOptions at load time, so a later change
            // to FormsOptions.Action does not switch this form's mode.
            action = FormsOptions.Action;

            try
            {
                switch (action)
                {
                    case "add":
                        // Type 0 goes through the SelectedTypeDDL setter, which enables the
                        // discount and raise editors.
                        SelectedTypeDDL = 0;
                        break;

                    case "edit":
                        VED = items;
                        okwedDDL = VED.OKWED;
                        // A null or false SKE maps to type 0, and true maps to type 1; setting 1
                        // zeroes discount and raise, but the lines below load them again from VED.
                        SelectedTypeDDL = VED.SKE == true ? 1 : 0;
                        // The display name is looked up by code, and it becomes null when no
                        // dictionary row has that code.
                        okwedTextBox = db.DictionaryOKWED.Where(x => x.Code == VED.OKWED).Select(x => x.Name).FirstOrDefault();
                        depTextBox = VED.Department;
                        FromStart = VED.FromStart ?? 0;
                        OnStart = VED.OnStart ?? 0;
                        First = VED.First ?? 0;
                        Second = VED.Second ?? 0;
                        Third = VED.Third ?? 0;
                        FromStartInv = VED.FromStartInv ?? 0;
                        OnStartInv = VED.OnStartInv ?? 0;
                        FirstInv = VED.FirstInv ?? 0;
                        SecondInv = VED.SecondInv ?? 0;
                        ThirdInv = VED.ThirdInv ?? 0;
                        // These stored values do not last: the tarif, discount and raise setters
                        // below change finalSpinEditor, whose setter calls RecalcIsv and
                        // overwrites all five Is values.
                        IsFromStart = VED.IsFromStart ?? 0;
                        IsOnStart = VED.IsOnStart ?? 0;
                        IsFirst = VED.IsFirst ?? 0;
                        IsSecond = VED.IsSecond ?? 0;
                        IsThird = VED.IsThird ?? 0;
                        tarifSpinEditor = VED.Tarif;
                        discSpinEditor = VED.Discount ?? 0;
                        raiseSpinEditor = VED.Raise ?? 0;
                        // For example, tarif 2.0, discount 10 and raise 5 give 2.0 * (100 - 10 +
                        // 5) / 100 = 1.90.
                        finalSpinEditor = (tarifSpinEditor * (100 - discSpinEditor + raiseSpinEditor)) / 100;
                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// All three change handlers apply the same formula, so whichever of tarif, discount or
        /// raise changes, finalSpinEditor is rebuilt from the current values of all three.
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

        public void Arter_okwedBtn_Click()
        {
            try
            {
                // Transport.ID is shared state that the selection dialog leaves behind, and 0
                // means nothing was chosen, so both the name and the code are cleared.
                if (Transport.ID == 0)
                {
                    okwedTextBox = "";
                    okwedDDL = "";
                }
                else if (Transport.ID != 0)
                {
                    // When no row has the chosen ID, the null-conditional fallbacks leave both
                    // fields empty rather than null.
                    var items = db.DictionaryOKWED.Where(x => x.ID == Transport.ID).FirstOrDefault();
                    okwedTextBox = items?.Name ?? "";
                    okwedDDL = items?.Code ?? "";
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void okwedBtn_Click()
        {
            // These static options tell the shared dictionary dialog which dictionary to show and
            // to run in selection mode. This form's own mode was already read in Load_Form, so
            // overwriting Action here does not change it.
            FormsOptions.DictionarieAction = "DictionaryOKWED";
            FormsOptions.Action = "selection";
            // Arter_okwedBtn_Click is passed as the callback that copies the chosen entry's name
            // and code into the form.
            _dialogService.ShowDialog_Diction3(_mainWindow, Arter_okwedBtn_Click, "");
        }

        public void After_depBtn_Click()
        {
            try
            {
                // As with the OKWED lookup, an ID of 0 clears the department field.
                if (Transport.ID == 0)
                {
                    depTextBox = "";
                }
                else if (Transport.ID != 0)
                {
                    // Only the department name is kept; no department ID is stored on VED.
                    var items = db.Department.Where(x => x.ID == Transport.ID).FirstOrDefault();
                    depTextBox = items?.Name ?? "";
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        private void depBtn_Click()
        {
            // After_depBtn_Click is handed to the dialog service as the callback that reads the
            // selection from Transport.ID.
            _dialogService.ShowDialog_DepartmentsFrm(_mainWindow, After_depBtn_Click);
        }

        private void FromStart_Click()
        {
        }

        private void saveBtn_Click()
        {
            try
            {
                if (Validation())
                {
                    // The shared list is created the first time a row is saved, when it is still
                    // null.
                    if (FormsOSS_Stat.OVED == null)
                        FormsOSS_Stat.OVED = new List<FormsOSS_2023_VED>();
                    // SKE is true for any type other than 0, which matches the SelectedTypeDDL
                    // setter, where 1 marks СКЭ.
                    VED.SKE = SelectedTypeDDL != 0;
                    VED.OKWED = okwedDDL;
                    VED.Name = okwedTextBox;
                    VED.Department = depTextBox;
                    VED.Tarif = tarifSpinEditor;
                    // Discount and surcharge are written only for a non-СКЭ line with a positive
                    // value; otherwise they are cleared.
                    if (!VED.SKE && discSpinEditor > 0)
                        VED.Discount = discSpinEditor;
                    else
                        VED.Discount = null;
                    if (!VED.SKE && raiseSpinEditor > 0)
                        VED.Raise = raiseSpinEditor;
                    else
                        VED.Raise = null;
                    // Each decimal goes to a string and is parsed back under the same current
                    // culture before being stored in the nullable VED fields.
                    VED.FromStart = decimal.Parse(FromStart.ToString());
                    VED.OnStart = decimal.Parse(OnStart.ToString());
                    VED.First = decimal.Parse(First.ToString());
                    VED.Second = decimal.Parse(Second.ToString());
                    VED.Third = decimal.Parse(Third.ToString());
                    VED.FromStartInv = decimal.Parse(FromStartInv.ToString());
                    VED.OnStartInv = decimal.Parse(OnStartInv.ToString());
                    VED.FirstInv = decimal.Parse(FirstInv.ToString());
                    VED.SecondInv = decimal.Parse(SecondInv.ToString());
                    VED.ThirdInv = decimal.Parse(ThirdInv.ToString());
                    // The saved Is values are the ones RecalcIsv computed, not any values typed in
                    // directly.
                    VED.IsFromStart = decimal.Parse(IsFromStart.ToString());
                    VED.IsOnStart = decimal.Parse(IsOnStart.ToString());
                    VED.IsFirst = decimal.Parse(IsFirst.ToString());
                    VED.IsSecond = decimal.Parse(IsSecond.ToString());
                    VED.IsThird = decimal.Parse(IsThird.ToString());
                    // The row is appended to the static list. The isSaveBtn flag is left in
                    // FormsOptions for whatever code reads it after the window closes.
                    FormsOSS_Stat.OVED.Add(VED);
                    FormsOptions.isSaveBtn = true;

                    // This closes the window passed to the constructor, whereas closeBtn uses
                    // CloseAction instead.
                    _mainWindow.Close();
                }
                else
                {
                    // On failure the window stays open, and the collected messages are shown over
                    // it.
                    val.Show(_mainWindow);
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + System.Reflection.MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public bool Validation()
        {
            // The list is cleared first so messages from an earlier failed save do not pile up.
            val.Clear();
            Boolean b = true;
            
            if (okwedTextBox == "" || okwedTextBox == null)
            {
                val.Add("\"Наименование ВЭД\" не заполнен");
                b = false;
            }
            // An empty OKWED code makes validation fail but adds no message of its own.
            if (okwedDDL == "" || okwedDDL == null)
            {
                b = false;
            }
            if (depTextBox == "" || depTextBox == null)
            {
                val.Add("\"Структурное подразделение\" не заполнено");
                b = false;
            }

            return b;
        }

        /// <summary>
        /// The three colour properties notify the view of each change; in this class they are only
        /// ever set to DimGray.
        /// </summary>
        public string okwedTextBox_Color
        {
            get => _okwedTextBox_Color;
            set
            {
                _okwedTextBox_Color = value;
                OnPropertyChanged(nameof(okwedTextBox_Color));
            }
        }        
        public string okwedDDL_Color
        {
            get => _okwedDDL_Color;
            set
            {
                _okwedDDL_Color = value;
                OnPropertyChanged(nameof(okwedDDL_Color));
            }
        }        
        public string depTextBox_Color
        {
            get => _depTextBox_Color;
            set
            {
                _depTextBox_Color = value;
                OnPropertyChanged(nameof(depTextBox_Color));
            }
        }

        private void closeBtn_Click()
        {
            // CloseAction is called without a null check, so the view must assign it before this
            // command can run.
            CloseAction();
        }


        public int SelectedTypeDDL
        {
            get => _SelectedTypeDDL; set
            {
                _SelectedTypeDDL = value;
                OnPropertyChanged(nameof(SelectedTypeDDL));
                // Choosing СКЭ zeroes discount and raise through their setters, which recomputes
                // finalSpinEditor and the Is values, and then locks both editors.
                if (SelectedTypeDDL == 1) // СКЭ
                {
                    discSpinEditor = 0;
                    raiseSpinEditor = 0;
                    DiscRaiseEnabled = false;
                }
                else
                {
                    // Going back to type 0 only unlocks the editors; the zeroed discount and raise
                    // are not restored.
                    DiscRaiseEnabled = true;
                }
            }
        }

        public bool DiscRaiseEnabled
        {
            get => _DiscRaiseEnabled; set
            {
                _DiscRaiseEnabled = value;
                OnPropertyChanged(nameof(DiscRaiseEnabled));
            }
        }

        /// <summary>
        /// The three text setters notify the view and reset their colour to DimGray once a
        /// non-empty value is set; null or empty leaves the colour as it was.
        /// </summary>
        public string okwedTextBox { get => _okwedTextBox; set { _okwedTextBox = value; OnPropertyChanged(nameof(okwedTextBox)); if (okwedTextBox != null && okwedTextBox != "") { okwedTextBox_Color = "DimGray"; } } }
        public string okwedDDL { get => _okwedDDL; set { _okwedDDL = value; OnPropertyChanged(nameof(okwedDDL)); if (okwedDDL != null && okwedDDL != "") { okwedDDL_Color = "DimGray"; } } }
        public string depTextBox { get => _depTextBox; set { _depTextBox = value; OnPropertyChanged(nameof(depTextBox)); if (depTextBox != null && depTextBox != "") { depTextBox_Color = "DimGray"; } } }
        /// <summary>
        /// Each period amount and its Inv counterpart calls RecalcIsv, so every Is value follows
        /// any edit to any amount.
        /// </summary>
        public decimal FromStart { get => _FromStart; set { _FromStart = value; OnPropertyChanged(nameof(FromStart)); RecalcIsv(); } }
        public decimal OnStart { get => _OnStart; set { _OnStart = value; OnPropertyChanged(nameof(OnStart)); RecalcIsv(); } }
        public decimal First { get => _First; set { _First = value; OnPropertyChanged(nameof(First)); RecalcIsv(); } }
        public decimal Second { get => _Second; set { _Second = value; OnPropertyChanged(nameof(Second)); RecalcIsv(); } }
        public decimal Third { get => _Third; set { _Third = value; OnPropertyChanged(nameof(Third)); RecalcIsv(); } }
        public decimal FromStartInv { get => _FromStartInv; set { _FromStartInv = value; OnPropertyChanged(nameof(FromStartInv)); RecalcIsv(); } }
        public decimal OnStartInv { get => _OnStartInv; set { _OnStartInv = value; OnPropertyChanged(nameof(OnStartInv)); RecalcIsv(); } }
        public decimal FirstInv { get => _FirstInv; set { _FirstInv = value; OnPropertyChanged(nameof(FirstInv)); RecalcIsv(); } }
        public decimal SecondInv { get => _SecondInv; set { _SecondInv = value; OnPropertyChanged(nameof(SecondInv)); RecalcIsv(); } }
        public decimal ThirdInv { get => _ThirdInv; set { _ThirdInv = value; OnPropertyChanged(nameof(ThirdInv)); RecalcIsv(); } }
        /// <summary>
        /// The Is setters only notify the view. RecalcIsv assigns through them, so a recalculation
        /// here would recurse.
        /// </summary>
        public decimal IsFromStart { get => _IsFromStart; set { _IsFromStart = value; OnPropertyChanged(nameof(IsFromStart)); } }
        public decimal IsOnStart { get => _IsOnStart; set { _IsOnStart = value; OnPropertyChanged(nameof(IsOnStart)); } }
        public decimal IsFirst { get => _IsFirst; set { _IsFirst = value; OnPropertyChanged(nameof(IsFirst)); } }
        public decimal IsSecond { get => _IsSecond; set { _IsSecond = value; OnPropertyChanged(nameof(IsSecond)); } }
        public decimal IsThird { get => _IsThird; set { _IsThird = value; OnPropertyChanged(nameof(IsThird)); } }
        /// <summary>
        /// The tarif, discount and raise setters each call their change handler, which assigns
        /// finalSpinEditor and so starts RecalcIsv.
        /// </summary>
        public decimal tarifSpinEditor { get => _tarifSpinEditor; set { _tarifSpinEditor = value; OnPropertyChanged(nameof(tarifSpinEditor)); tarifSpinEditor_ValueChanged(); } }
        public decimal discSpinEditor { get => _discSpinEditor; set { _discSpinEditor = value; OnPropertyChanged(nameof(discSpinEditor)); discSpinEditor_ValueChanged(); } }
        public decimal raiseSpinEditor { get => _raiseSpinEditor; set { _raiseSpinEditor = value; OnPropertyChanged(nameof(raiseSpinEditor)); raiseSpinEditor_ValueChanged(); } }
        /// <summary>
        /// The final value is the last link in the chain: setting it recomputes the five Is values.
        /// </summary>
        public decimal finalSpinEditor { get => _finalSpinEditor; set { _finalSpinEditor = value; OnPropertyChanged(nameof(finalSpinEditor)); RecalcIsv(); } }

        /// <summary>
        /// This runs from the setters of every period amount, its Inv amount and finalSpinEditor,
        /// so all Is values update whenever any of them changes.
        /// </summary>
        private void RecalcIsv()
        {
            // For example, FromStart 1000, FromStartInv 200 and final 2 give (800 * 2 / 100) + (2
            // * 0.6 / 100 * 200) = 16 + 2.4 = 18.40, rounded to two places. The Inv part is
            // charged at 0.6 of the final rate, and the remainder at the full rate.
            IsFromStart = Math.Round((FromStart - FromStartInv) * finalSpinEditor / 100 + finalSpinEditor * (decimal)0.6 / 100 * FromStartInv, 2);

            IsOnStart = Math.Round((OnStart - OnStartInv) * finalSpinEditor / 100 + finalSpinEditor * (decimal)0.6 / 100 * OnStartInv, 2);

            IsFirst = Math.Round((First - FirstInv) * finalSpinEditor / 100 + finalSpinEditor * (decimal)0.6 / 100 * FirstInv, 2);

            IsSecond = Math.Round((Second - SecondInv) * finalSpinEditor / 100 + finalSpinEditor * (decimal)0.6 / 100 * SecondInv, 2);

            IsThird = Math.Round((Third - ThirdInv) * finalSpinEditor / 100 + finalSpinEditor * (decimal)0.6 / 100 * ThirdInv, 2);
        }
    }
}
