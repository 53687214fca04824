/*
 * Backs an editing form for one FormsADW_2 record that belongs to a staff member. On construction
 * it builds the commands, fills ConfirmDocType from the document types, and then either copies an
 * existing record into bindable properties or starts a new record. Property setters keep the
 * cancel flags, enable flags and dependent fields in step with each other. The buttons open
 * dialogs that pass values back through static holders (AdressEditor_Stat, Transport, Zp_EDit_ID)
 * into callbacks. Saving validates the input, copies every property back into adw_2 through
 * GetData, then adds or updates the record and closes the window. Transport.ID and
 * FormsOptions.Action must be set before the view model is created.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using Avalonia.Controls;

namespace PU.ViewModels
{
  /// <summary>
  /// Every public property stores its value and then calls OnPropertyChanged, so the bound controls
  /// refresh. Several setters also update other properties, so the order of assignments matters,
  /// especially during loading.
  /// </summary>
  public class FormsADW2_EditViewModel : ViewModelBase, INotifyPropertyChanged
  {
    IDialogService _dialogService;
    Window _mainWindow;
    public Staff staff { get; set; }
    /// <summary>
    /// Copied from FormsOptions.Action during loading. The value "edit" loads an existing record;
    /// any other value creates a new one. On save, only "add" and "edit" reach the database; any
    /// other value returns after GetData without saving.
    /// </summary>
    public string action;
    bool cleanData = true;
    /// <summary>
    /// The record loaded in edit mode is read through this same instance and then saved through it,
    /// so it is never recreated between loading and saving.
    /// </summary>
    pu6Entities db = new pu6Entities();
    /// <summary>
    /// Read from Transport.ID once, at load time. It is written into adw_2.StaffID and used to
    /// scope the duplicate-number check, so later writes to Transport.ID (such as by the country
    /// dialog) do not change it.
    /// </summary>
    public long StaffID { get; set; }
    /// <summary>
    /// The entity behind the form: fetched by ID in edit mode or newly constructed in add mode.
    /// GetData overwrites its fields from the properties just before each save.
    /// </summary>
    public FormsADW_2 adw_2 { get; set; }
    private string _Fakt_Addr;
    private bool _RegAddressCancel;
    private bool _FaktAddressCancel;
    private bool _ConfirmDocName_Vis;
    private Insurerlist _ConfirmDocTypeSelected;
    private bool _PlaceBirthCancel;
    private bool _AktCancel;
    private int _numSpinEditor;
    private string _Faq;
    private string _TabelNumber_;
    private string _INN_;
    private string _Dismissed_;
    private string _LastName_;
    private string _FirstName_;
    private string _MiddleName_;
    private bool _SexMRadioButton;
    private bool _SexFRadioButton;
    private bool _DateOs_CheckBox;
    private string _codezags;
    private DateTime? _DateBirth_MaskedEditBox;
    private int _DayOs_TextBox;
    private int _MonthOs_TextBox;
    private int _YearOs_TextBox;
    private string _DepCode_;
    private string _DepName_;
    private string _Phone;
    private bool _isAnnulFam;
    private bool _isAnnulIm;
    private bool _isAnnulOt;
    private bool _isAnnulINN;
    private bool _AnnulFam;
    private bool _AnnulIm;
    private bool _AnnulOt;
    private bool _AnnulINN;
    private bool _isInnText;
    private bool _isDayOs_TextBox;
    private bool _isMonthOs_TextBox;
    private bool _isYearOs_TextBox;
    private bool _isVisDay;
    private bool _isVisMonth;
    private bool _isVisYear;
    private int _selType_PlaceBirth;
    private string _innText;
    private string _Punkt;
    private string _Distr;
    private string _Region;
    private string _Country;
    private string _Citizenship;
    private string _Reg_Index;
    private string _Reg_Addr;
    private string _Fakt_Index;
    private string _ConfirmDocName;
    private string _ConfirmDocSerLat;
    private string _ConfirmDocSerRus;
    private string _ConfirmDocNum;
    private DateTime? _ConfirmDocDateMaskedEditBox;
    private string _ConfirmDocKemVydPodr;
    private string _ConfirmDocKemVyd;
    private string _AktNum;
    private DateTime? _AktDateMaskedEditBox;
    private string _AktOrg;
    private DateTime? _selDate;
    /// <summary>
    /// Document-type choices for the picker. Index 0 always holds a blank entry with ID 0, which
    /// stands for no type and is saved as a null Doc_Type_ID.
    /// </summary>
    ObservableCollection<Insurerlist> _ConfirmDocType = new ObservableCollection<Insurerlist>();

    public ReactiveCommand<Unit, Unit> AddressEditor_Btn { get; }
    public ReactiveCommand<Unit, Unit> depBtn { get; }
    public ReactiveCommand<Unit, Unit> CountryBtn { get; }
    public ReactiveCommand<Unit, Unit> Reg_Addr_Copy_to_Fakt_btn { get; }
    public ReactiveCommand<Unit, Unit> Fakt_Addr_Edit_btn { get; }
    public ReactiveCommand<Unit, Unit> Fakt_Addr_Copy_to_Reg_btn { get; }
    public ReactiveCommand<Unit, Unit> ConfirmDocTypeBtn { get; }
    public ReactiveCommand<Unit, Unit> ConfirmDocTypeBtnClear { get; }
    public ReactiveCommand<Unit, Unit> DelAddr1 { get; }
    public ReactiveCommand<Unit, Unit> DelAddr2 { get; }
    public ReactiveCommand<Unit, Unit> saveBtn { get; }


    /// <summary>
    /// In edit mode, i is the ID of the FormsADW_2 record to load; in add mode, it becomes the
    /// initial form number. The commands are created before loading so they exist by the time the
    /// load sets properties.
    /// </summary>
    public FormsADW2_EditViewModel(Window mainWindow, int i)
    {
      _mainWindow = mainWindow;
      _dialogService = new DialogService();
      AddressEditor_Btn = ReactiveCommand.Create(AddressEditor_Btn_Click);
      CountryBtn = ReactiveCommand.Create(CountryBtn_Click);
      Reg_Addr_Copy_to_Fakt_btn = ReactiveCommand.Create(Reg_Addr_Copy_to_Fakt_btn_Click);
      Fakt_Addr_Edit_btn = ReactiveCommand.Create(Fakt_Addr_Edit_btn_Click);
      Fakt_Addr_Copy_to_Reg_btn = ReactiveCommand.Create(Fakt_Addr_Copy_to_Reg_btn_Click);
      ConfirmDocTypeBtn = ReactiveCommand.Create(ConfirmDocTypeBtn_Click);
      ConfirmDocTypeBtnClear = ReactiveCommand.Create(ConfirmDocTypeBtnClear_Click);
      DelAddr1 = ReactiveCommand.Create(del1_Click);
      DelAddr2 = ReactiveCommand.Create(del2_Click);
      saveBtn = ReactiveCommand.Create(saveBtn_Click);

      // Runs last, after the commands exist; it reads Transport.ID and FormsOptions.Action at this
      // moment.
      StaffAnketaEdit_Load(i);
    }
    private bool _isadress1 = true;
    /// <summary>
    /// False while the registered address is cancelled; only the RegAddressCancel setter changes
    /// it.
    /// </summary>
    public bool isadress1
    {
      get => _isadress1;
      set
      {
        _isadress1 = value;
        OnPropertyChanged(nameof(isadress1));
      }
    }
    private bool _isadress11 = true;
    /// <summary>
    /// True only while neither address is cancelled. Both cancel setters recompute it from both
    /// flags.
    /// </summary>
    public bool isadress11
    {
      get => _isadress11;
      set
      {
        _isadress11 = value;
        OnPropertyChanged(nameof(isadress11));
      }
    }
    private bool _isadress2 = true;
    /// <summary>
    /// False while the actual address is cancelled; only the FaktAddressCancel setter changes it.
    /// </summary>
    public bool isadress2
    {
      get => _isadress2;
      set
      {
        _isadress2 = value;
        OnPropertyChanged(nameof(isadress2));
      }
    }
    private bool _isadress22 = true;
    /// <summary>
    /// Kept identical to isadress11: both cancel setters assign the same expression to each.
    /// </summary>
    public bool isadress22
    {
      get => _isadress22;
      set
      {
        _isadress22 = value;
        OnPropertyChanged(nameof(isadress22));
      }
    }
    /// <summary>
    /// Setting this to true wipes Reg_Addr and Reg_Index; setting it back to false does not restore
    /// them. The combined flags are rebuilt from both cancel states, so the order in which the two
    /// are set does not matter. For example, Reg true and Fakt false gives isadress1 false,
    /// isadress11 false and isadress22 false, while isadress2 keeps its value.
    /// </summary>
    public bool RegAddressCancel
    {
      get => _RegAddressCancel;
      set
      {
        _RegAddressCancel = value;
        OnPropertyChanged(nameof(RegAddressCancel));
        if (RegAddressCancel)
        {
          Reg_Addr = "";
          Reg_Index = "";
        }
        isadress1 = !RegAddressCancel;
        isadress11 = !RegAddressCancel && !FaktAddressCancel;
        isadress22 = !RegAddressCancel && !FaktAddressCancel;
      }
    }
    /// <summary>
    /// Mirrors RegAddressCancel for the actual address: true clears Fakt_Addr and Fakt_Index and
    /// disables their controls through isadress2.
    /// </summary>
    public bool FaktAddressCancel
    {
      get => _FaktAddressCancel;
      set
      {
        _FaktAddressCancel = value;
        OnPropertyChanged(nameof(FaktAddressCancel));
        if (FaktAddressCancel)
        {
          Fakt_Addr = "";
          Fakt_Index = "";
        }
        isadress2 = !FaktAddressCancel;
        isadress11 = !RegAddressCancel && !FaktAddressCancel;
        isadress22 = !RegAddressCancel && !FaktAddressCancel;
      }
    }
    /// <summary>
    /// Also written by the address editor callback, the copy buttons, del2_Click and the
    /// FaktAddressCancel setter.
    /// </summary>
    public string Fakt_Addr
    {
      get => _Fakt_Addr;
      set
      {
        _Fakt_Addr = value;
        OnPropertyChanged(nameof(Fakt_Addr));
      }
    }
    public bool ConfirmDocName_Vis
    {
      get => _ConfirmDocName_Vis;
      set
      {
        _ConfirmDocName_Vis = value;
        OnPropertyChanged(nameof(ConfirmDocName_Vis));
      }
    }
    /// <summary>
    /// Choosing a type re-derives ConfirmDocName_Vis. The name field is shown only when the
    /// selected entry's name, lowercased, equals "прочее"; a null selection, or a null or empty
    /// name, hides it.
    /// </summary>
    public Insurerlist ConfirmDocTypeSelected
    {
      get => _ConfirmDocTypeSelected;
      set
      {
        _ConfirmDocTypeSelected = value;
        OnPropertyChanged(nameof(ConfirmDocTypeSelected));

        if (ConfirmDocTypeSelected != null && !string.IsNullOrEmpty(ConfirmDocTypeSelected.Name) && ConfirmDocTypeSelected.Name.ToLower() == "прочее")
        {
          ConfirmDocName_Vis = true;
        }
        else
        {
          ConfirmDocName_Vis = false;
        }
      }
    }

    /// <summary>
    /// True resets the place type to 0, clears Country, Region, Distr and Punkt, and disables the
    /// place controls. False only re-enables them; the cleared text is not restored.
    /// </summary>
    public bool PlaceBirthCancel
    {
      get => _PlaceBirthCancel;
      set
      {
        _PlaceBirthCancel = value;
        OnPropertyChanged(nameof(PlaceBirthCancel));
        if (PlaceBirthCancel)
        {
          selType_PlaceBirth = 0;
          isplace = false;
          Country = "";
          Region = "";
          Distr = "";
          Punkt = "";
        }
        else
        {
          if (!PlaceBirthCancel)
          {
            isplace = true;
          }
        }
      }
    }
    private bool _isplace = true;
    public bool isplace
    {
      get => _isplace;
      set
      {
        _isplace = value;
        OnPropertyChanged(nameof(isplace));
      }
    }
    private bool _isacts = true;
    public bool isacts
    {
      get => _isacts;
      set
      {
        _isacts = value;
        OnPropertyChanged(nameof(isacts));
      }
    }
    /// <summary>
    /// True disables the act controls and clears the act number, organisation, codezags and date.
    /// False re-enables them without restoring any values.
    /// </summary>
    public bool AktCancel
    {
      get => _AktCancel;
      set
      {
        _AktCancel = value;
        OnPropertyChanged(nameof(AktCancel));
        if (AktCancel)
        {
          isacts = false;
          AktNum = "";
          AktOrg = "";
          codezags = "";
          AktDateMaskedEditBox = null;
        }
        else
        {
          isacts = true;
        }
      }
    }
    public int numSpinEditor
    {
      get => _numSpinEditor;
      set
      {
        _numSpinEditor = value;
        OnPropertyChanged(nameof(numSpinEditor));
      }
    }
    /// <summary>
    /// Callback for the countries dialog. It reads Transport.ID as the chosen country ID and copies
    /// that country's name into Citizenship. First throws if no Countries row has that ID.
    /// </summary>
    public void CountryBtn_insertn()
    {
      Citizenship = db.Countries.First(x => x.ID == Transport.ID).Name;
    }
    private void CountryBtn_Click()
    {
      // The "Countries" argument selects which dictionary the dialog shows; CountryBtn_insertn is
      // handed in as the callback.
      _dialogService.ShowDialog_Diction2(_mainWindow, CountryBtn_insertn, "Countries");
    }
    /// <summary>
    /// Seeds the static AdressEditor_Stat with the current registered address and index so the
    /// editor opens with them. Reg_Addr_insert later reads the edited values back from the same
    /// static fields.
    /// </summary>
    public void AddressEditor_Btn_Click()
    {
      AdressEditor_Stat.address = Reg_Addr;
      AdressEditor_Stat.index = Reg_Index;
      _dialogService.ShowDialog_AddressEditor(_mainWindow, Reg_Addr_insert);
    }
    /// <summary>
    /// Copies each part only if it is non-empty. For example, with Reg_Index "" and Reg_Addr "A",
    /// Fakt_Addr becomes "A" and Fakt_Index keeps its old value.
    /// </summary>
    private void Reg_Addr_Copy_to_Fakt_btn_Click()
    {
      if (!string.IsNullOrEmpty(Reg_Index))
      {
        Fakt_Index = Reg_Index;
      }

      if (!string.IsNullOrEmpty(Reg_Addr))
      {
        Fakt_Addr = Reg_Addr;
      }
    }
    /// <summary>
    /// Address editor callback; it takes both values from AdressEditor_Stat, so those fields must
    /// hold the edited result when it runs.
    /// </summary>
    public void Reg_Addr_insert()
    {
      Reg_Addr = AdressEditor_Stat.address;
      Reg_Index = AdressEditor_Stat.index;
    }
    public void Fakt_Addr_insert()
    {
      Fakt_Addr = AdressEditor_Stat.address;
      Fakt_Index = AdressEditor_Stat.index;
    }
    /// <summary>
    /// Same exchange as AddressEditor_Btn_Click, but for the actual address, with Fakt_Addr_insert
    /// as the callback.
    /// </summary>
    private void Fakt_Addr_Edit_btn_Click()
    {
      AdressEditor_Stat.address = Fakt_Addr;
      AdressEditor_Stat.index = Fakt_Index;
      _dialogService.ShowDialog_AddressEditor(_mainWindow, Fakt_Addr_insert);
    }
    /// <summary>
    /// Reverse of Reg_Addr_Copy_to_Fakt_btn_Click: empty actual-address parts leave the registered
    /// values untouched.
    /// </summary>
    private void Fakt_Addr_Copy_to_Reg_btn_Click()
    {
      if (!string.IsNullOrEmpty(Fakt_Index))
      {
        Reg_Index = Fakt_Index;
      }

      if (!string.IsNullOrEmpty(Fakt_Addr))
      {
        Reg_Addr = Fakt_Addr;
      }
    }
    /// <summary>
    /// Remembers the IsMainWindow.isMainWindow flag and sets it to false while the document-type
    /// dialog is used. The callback puts the remembered value back. The callback selects the entry
    /// whose ID equals Zp_EDit_ID.CategoryID; FirstOrDefault gives null when nothing matches, and
    /// that hides the name field.
    /// </summary>
    private void ConfirmDocTypeBtn_Click()
    {
     bool  prev = PU.Classes.IsMainWindow.isMainWindow;
      PU.Classes.IsMainWindow.isMainWindow = false;

      _dialogService.ShowDialog_DocTypes(_mainWindow, () =>
      {
        ConfirmDocTypeSelected = ConfirmDocType.FirstOrDefault(x => x.ID == Zp_EDit_ID.CategoryID);

        PU.Classes.IsMainWindow.isMainWindow = prev;
      });



    }
    /// <summary>
    /// Selects the blank ID 0 entry inserted at load, which GetData saves as a null Doc_Type_ID.
    /// </summary>
    private void ConfirmDocTypeBtnClear_Click()
    {
      ConfirmDocTypeSelected = ConfirmDocType.FirstOrDefault(x => x.ID == 0);
    }
    public string Faq
    {
      get => _Faq;
      set
      {
        _Faq = value;
        OnPropertyChanged(nameof(Faq));
      }
    }
    private bool _isVisTabelNumber = true;
    public bool isVisTabelNumber
    {
      get => _isVisTabelNumber;
      set
      {
        _isVisTabelNumber = value;
        OnPropertyChanged(nameof(isVisTabelNumber));
      }
    }
    
    private bool _IsVisTabelNumber_ = true;
    public bool IsVisTabelNumber_
    {
      get => _IsVisTabelNumber_;
      set
      {
        _IsVisTabelNumber_ = value;
        OnPropertyChanged(nameof(IsVisTabelNumber_));
      }
    }
    private bool _isVisINN = true;
    public bool isVisINN
    {
      get => _isVisINN;
      set
      {
        _isVisINN = value;
        OnPropertyChanged(nameof(isVisINN));
      }
    }
    private bool _isVisINN_ = true;
    public bool isVisINN_
    {
      get => _isVisINN_;
      set
      {
        _isVisINN_ = value;
        OnPropertyChanged(nameof(isVisINN_));
      }
    }
    private bool _isVisDismissed_ = true;
    public bool isVisDismissed_
    {
      get => _isVisDismissed_;
      set
      {
        _isVisDismissed_ = value;
        OnPropertyChanged(nameof(isVisDismissed_));
      }
    }
    public string TabelNumber_
    {
      get => _TabelNumber_;
      set
      {
        _TabelNumber_ = value;
        OnPropertyChanged(nameof(TabelNumber_));
      }
    }

    public string INN_
    {
      get => _INN_;
      set
      {
        _INN_ = value;
        OnPropertyChanged(nameof(INN_));
      }
    }

    public string Dismissed_
    {
      get => _Dismissed_;
      set
      {
        _Dismissed_ = value;
        OnPropertyChanged(nameof(Dismissed_));
      }
    }
    public string LastName_ 
    {
      get => _LastName_;
      set
      {
        _LastName_ = value;
        OnPropertyChanged(nameof(LastName_));
      }
    }
    public string FirstName_
    {
      get => _FirstName_;
      set
      {
        _FirstName_ = value;
        OnPropertyChanged(nameof(FirstName_));
      }
    }
    public string MiddleName_
    {
      get => _MiddleName_;
      set
      {
        _MiddleName_ = value;
        OnPropertyChanged(nameof(MiddleName_));
      }
    }
    public bool SexMRadioButton
    {
      get => _SexMRadioButton;
      set
      {
        _SexMRadioButton = value;
        OnPropertyChanged(nameof(SexMRadioButton));
      }
    }
    public bool SexFRadioButton
    {
      get => _SexFRadioButton;
      set
      {
        _SexFRadioButton = value;
        OnPropertyChanged(nameof(SexFRadioButton));
      }
    }
    /// <summary>
    /// Also raises DateBirthEnabled, which has no setter of its own, so the full date box disables
    /// while the partial-date fields show. While this is true, GetData saves DateBirth as null.
    /// </summary>
    public bool DateOs_CheckBox 
    {
      get => _DateOs_CheckBox;
      set
      {
        _DateOs_CheckBox = value;
        OnPropertyChanged(nameof(DateOs_CheckBox));
        if (DateOs_CheckBox)
        {
          isVisDay = true;
        }
        else if (!DateOs_CheckBox)
        {
          isVisDay = false;
        }
        OnPropertyChanged(nameof(DateBirthEnabled));
      }
    }

    /// <summary>
    /// Derived from DateOs_CheckBox and refreshed only through that property's setter.
    /// </summary>
    public bool DateBirthEnabled
    {
      get
      {
        return !DateOs_CheckBox;
      }
    }

    public string codezags
    {
      get => _codezags;
      set
      {
        _codezags = value;
        OnPropertyChanged(nameof(codezags));
      }
    }
    public DateTime? DateBirth_MaskedEditBox
    {
      get => _DateBirth_MaskedEditBox;
      set
      {
        _DateBirth_MaskedEditBox = value;
        OnPropertyChanged(nameof(DateBirth_MaskedEditBox));
      }
    }
    public int DayOs_TextBox
    {
      get => _DayOs_TextBox;
      set
      {
        _DayOs_TextBox = value;
        OnPropertyChanged(nameof(DayOs_TextBox));
      }
    }

    public int MonthOs_TextBox
    {
      get => _MonthOs_TextBox;
      set
      {
        _MonthOs_TextBox = value;
        OnPropertyChanged(nameof(MonthOs_TextBox));
      }
    }

    public int YearOs_TextBox
    {
      get => _YearOs_TextBox;
      set
      {
        _YearOs_TextBox = value;
        OnPropertyChanged(nameof(YearOs_TextBox));
      }
    }
    public string DepCode_
    {
      get => _DepCode_;
      set
      {
        _DepCode_ = value;
        OnPropertyChanged(nameof(DepCode_));
      }
    }
    public string DepName_
    {
      get => _DepName_;
      set
      {
        _DepName_ = value;
        OnPropertyChanged(nameof(DepName_));
      }
    }
    public string Phone
    {
      get => _Phone;
      set
      {
        _Phone = value;
        OnPropertyChanged(nameof(Phone));
      }
    }
    /// <summary>
    /// True clears LastName_ and disables its text box through text_enabled; false only re-enables
    /// it. isAnnulIm, isAnnulOt and isAnnulINN follow the same pattern with text_enabled2,
    /// text_enabled3 and text_enabled4.
    /// </summary>
    public bool isAnnulFam
    {
      get => _isAnnulFam;
      set
      {
        _isAnnulFam = value;
        OnPropertyChanged(nameof(isAnnulFam));
        if (isAnnulFam)
        {
          text_enabled = false;
          LastName_ = "";
        }
        else
        {
          if (!isAnnulFam)
          {
            text_enabled = true;
          }
        }
      }
    }
    private bool _text_enabled = true;
    public bool text_enabled
    {
      get => _text_enabled;
      set
      {
        _text_enabled = value;
        OnPropertyChanged(nameof(text_enabled));
      }
    }
    private bool _text_enabled2 = true;
    public bool text_enabled2
    {
      get => _text_enabled2;
      set
      {
        _text_enabled2 = value;
        OnPropertyChanged(nameof(text_enabled2));
      }
    }
    private bool _text_enabled3 = true;
    public bool text_enabled3
    {
      get => _text_enabled3;
      set
      {
        _text_enabled3 = value;
        OnPropertyChanged(nameof(text_enabled3));
      }
    }
    private bool _text_enabled4 = true;
    public bool text_enabled4
    {
      get => _text_enabled4;
      set
      {
        _text_enabled4 = value;
        OnPropertyChanged(nameof(text_enabled4));
      }
    }
    /// <summary>
    /// Pairs with text_enabled2; true clears FirstName_.
    /// </summary>
    public bool isAnnulIm
    {
      get => _isAnnulIm;
      set
      {
        _isAnnulIm = value;
        OnPropertyChanged(nameof(isAnnulIm));
        if (isAnnulIm)
        {
          text_enabled2 = false;
          FirstName_ = "";
        }
        else
        {
          if (!isAnnulIm)
          {
            text_enabled2 = true;
          }
        }
      }
    }
    /// <summary>
    /// Pairs with text_enabled3; true clears MiddleName_.
    /// </summary>
    public bool isAnnulOt
    {
      get => _isAnnulOt;
      set
      {
        _isAnnulOt = value;
        OnPropertyChanged(nameof(isAnnulOt));
        if (isAnnulOt)
        {
          text_enabled3 = false;
          MiddleName_ = "";
        }
        else
        {
          if (!isAnnulOt)
          {
            text_enabled3 = true;
          }
        }
      }
    }

    /// <summary>
    /// Pairs with text_enabled4; true clears innText.
    /// </summary>
    public bool isAnnulINN
    {
      get => _isAnnulINN;
      set
      {
        _isAnnulINN = value;
        OnPropertyChanged(nameof(isAnnulINN));
        if (isAnnulINN)
        {
          text_enabled4 = false;
          innText = "";
        }
        else
        {
          if (!isAnnulINN)
          {
            text_enabled4 = true;
          }
        }
      }
    }
    public bool AnnulFam
    {
      get => _AnnulFam;
      set
      {
        _AnnulFam = value;
        OnPropertyChanged(nameof(AnnulFam));
      }
    }
    public bool AnnulIm
    {
      get => _AnnulIm;
      set
      {
        _AnnulIm = value;
        OnPropertyChanged(nameof(AnnulIm));
      }
    }
    public bool AnnulOt
    {
      get => _AnnulOt;
      set
      {
        _AnnulOt = value;
        OnPropertyChanged(nameof(AnnulOt));
      }
    }
    public bool AnnulINN
    {
      get => _AnnulINN;
      set
      {
        _AnnulINN = value;
        OnPropertyChanged(nameof(AnnulINN));
      }
    }
    public bool isInnText
    {
      get => _isInnText;
      set
      {
        _isInnText = value;
        OnPropertyChanged(nameof(isInnText));
      }
    }
    public bool isDayOs_TextBox
    {
      get => _isDayOs_TextBox;
      set
      {
        _isDayOs_TextBox = value;
        OnPropertyChanged(nameof(isDayOs_TextBox));
      }
    }
    public bool isMonthOs_TextBox
    {
      get => _isMonthOs_TextBox;
      set
      {
        _isMonthOs_TextBox = value;
        OnPropertyChanged(nameof(isMonthOs_TextBox));
      }
    }
    public bool isYearOs_TextBox
    {
      get => _isYearOs_TextBox;
      set
      {
        _isYearOs_TextBox = value;
        OnPropertyChanged(nameof(isYearOs_TextBox));
      }
    }
    public bool isVisDay
    {
      get => _isVisDay;
      set
      {
        _isVisDay = value;
        OnPropertyChanged(nameof(isVisDay));
      }
    }
    public bool isVisMonth
    {
      get => _isVisMonth;
      set
      {
        _isVisMonth = value;
        OnPropertyChanged(nameof(isVisMonth));
      }
    }
    public bool isVisYear
    {
      get => _isVisYear;
      set
      {
        _isVisYear = value;
        OnPropertyChanged(nameof(isVisYear));
      }
    }
    /// <summary>
    /// Held as an int for binding. GetData converts it to short, and PlaceBirthCancel resets it to
    /// 0.
    /// </summary>
    public int selType_PlaceBirth
    {
      get => _selType_PlaceBirth;
      set
      {
        _selType_PlaceBirth = value;
        OnPropertyChanged(nameof(selType_PlaceBirth));
      }
    }
    public string innText
    {
      get => _innText;
      set
      {
        _innText = value;
        OnPropertyChanged(nameof(innText));
      }
    }
    public string Punkt
    {
      get => _Punkt;
      set
      {
        _Punkt = value;
        OnPropertyChanged(nameof(Punkt));
      }
    }

    public string Distr
    {
      get => _Distr;
      set
      {
        _Distr = value;
        OnPropertyChanged(nameof(Distr));
      }
    }
    public string Region
    {
      get => _Region;
      set
      {
        _Region = value;
        OnPropertyChanged(nameof(Region));
      }
    }
    public string Country
    {
      get => _Country;
      set
      {
        _Country = value;
        OnPropertyChanged(nameof(Country));
      }
    }
    public string Citizenship
    {
      get => _Citizenship;
      set
      {
        _Citizenship = value;
        OnPropertyChanged(nameof(Citizenship));
      }
    }
    public string Reg_Index
    {
      get => _Reg_Index;
      set
      {
        _Reg_Index = value;
        OnPropertyChanged(nameof(Reg_Index));
      }
    }
    public string Reg_Addr
    {
      get => _Reg_Addr;
      set
      {
        _Reg_Addr = value;
        OnPropertyChanged(nameof(Reg_Addr));
      }

    }
    public string Fakt_Index
    {
      get => _Fakt_Index;
      set
      {
        _Fakt_Index = value;
        OnPropertyChanged(nameof(Fakt_Index));
      }
    }

    public ObservableCollection<Insurerlist> ConfirmDocType
    {
      get => _ConfirmDocType;
      set
      {
        _ConfirmDocType = value;
        OnPropertyChanged(nameof(ConfirmDocType));
      }
    }
    public string ConfirmDocName
    {
      get => _ConfirmDocName;
      set
      {
        _ConfirmDocName = value;
        OnPropertyChanged(nameof(ConfirmDocName));
      }
    }
    public string ConfirmDocSerLat
    {
      get => _ConfirmDocSerLat;
      set
      {
        _ConfirmDocSerLat = value;
        OnPropertyChanged(nameof(ConfirmDocSerLat));
      }
    }
    public string ConfirmDocSerRus
    {
      get => _ConfirmDocSerRus;
      set
      {
        _ConfirmDocSerRus = value;
        OnPropertyChanged(nameof(ConfirmDocSerRus));
      }
    }
    public string ConfirmDocNum
    {
      get => _ConfirmDocNum;
      set
      {
        _ConfirmDocNum = value;
        OnPropertyChanged(nameof(ConfirmDocNum));
      }
    }
    public DateTime? ConfirmDocDateMaskedEditBox
    {
      get => _ConfirmDocDateMaskedEditBox;
      set
      {
        _ConfirmDocDateMaskedEditBox = value;
        OnPropertyChanged(nameof(ConfirmDocDateMaskedEditBox));
      }
    }
    public string ConfirmDocKemVydPodr
    {
      get => _ConfirmDocKemVydPodr;
      set
      {
        _ConfirmDocKemVydPodr = value;
        OnPropertyChanged(nameof(ConfirmDocKemVydPodr));
      }
    }
    public string ConfirmDocKemVyd
    {
      get => _ConfirmDocKemVyd;
      set
      {
        _ConfirmDocKemVyd = value;
        OnPropertyChanged(nameof(ConfirmDocKemVyd));
      }
    }
    public string AktNum
    {
      get => _AktNum;
      set
      {
        _AktNum = value;
        OnPropertyChanged(nameof(AktNum));
      }
    }
    public DateTime? AktDateMaskedEditBox
    {
      get => _AktDateMaskedEditBox;
      set
      {
        _AktDateMaskedEditBox = value;
        OnPropertyChanged(nameof(AktDateMaskedEditBox));
      }
    }
    public string AktOrg
    {
      get => _AktOrg;
      set
      {
        _AktOrg = value;
        OnPropertyChanged(nameof(AktOrg));
      }
    }
    public DateTime? selDate
    {
      get => _selDate;
      set
      {
        _selDate = value;
        OnPropertyChanged(nameof(selDate));
      }
    }
    /// <summary>
    /// Fills the document-type list first, because the edit branch looks up the stored type in that
    /// list.
    /// </summary>
    private void StaffAnketaEdit_Load(int num)
    {
      // Entry names come from each type's Code, which is also what the "прочее" check compares
      // against.
      foreach (var item in db.DocumentTypes.ToList())
      {
        Insurerlist temp = new Insurerlist()
        {
          ID = item.ID,
          Name = item.Code
        };
        ConfirmDocType.Add(temp);
      }
      // Inserted after the loop so the blank choice sits at index 0, ahead of every real type.
      ConfirmDocType.Insert(0, new Insurerlist()
      {
        ID = 0,
        Name = ""
      });

      selType_PlaceBirth = 0;

      StaffID = Transport.ID;
      action = FormsOptions.Action;
      // In edit mode, num must be the ID of an existing FormsADW_2 row, because adw_2 is
      // dereferenced right after the lookup.
      if (action == "edit")
      {
        adw_2 = db.FormsADW_2.FirstOrDefault(x => x.ID == num);
        LastName_ = adw_2.LastName;
        FirstName_ = adw_2.FirstName;
        MiddleName_ = adw_2.MiddleName;

        innText = adw_2.INN;
        // A record with no stored number shows 1.
        numSpinEditor = adw_2.Num ?? 1;

        // Any non-empty stored marker counts as cancelled. The names and INN are assigned above,
        // before these flags, so a cancelled one ends up empty. The place, act and address fields
        // are assigned further down, after their flags, so they keep the stored text.
        isAnnulOt = !string.IsNullOrEmpty(adw_2.MiddleNameCancel) ? true : false;
        isAnnulIm = !string.IsNullOrEmpty(adw_2.FirstNameCancel) ? true : false;
        isAnnulFam = !string.IsNullOrEmpty(adw_2.LastNameCancel) ? true : false;
        isAnnulINN = !string.IsNullOrEmpty(adw_2.INNCancel) ? true : false;
        AktCancel = !string.IsNullOrEmpty(adw_2.AktCancel) ? true : false;
        RegAddressCancel = !string.IsNullOrEmpty(adw_2.RegAddressCancel) ? true : false;
        FaktAddressCancel = !string.IsNullOrEmpty(adw_2.FaktAddressCancel) ? true : false;
        PlaceBirthCancel = !string.IsNullOrEmpty(adw_2.PlaceBirthCancel) ? true : false;
        if (adw_2.DateBirth != null)
        {
          if (adw_2.DateBirth != null)
          {
            DateBirth_MaskedEditBox = (DateTime)adw_2.DateBirth;
          }
        }
        // A stored 0 selects the M button and any other non-null value selects F; a null leaves
        // both buttons unset.
        if (adw_2.Sex != null)
        {
          if (adw_2.Sex != null)
          {
            if (adw_2.Sex == 0)
            {
              SexMRadioButton = true;
            }
            else
            {
              SexFRadioButton = true;
            }
          }
        }
        // The document's name, series, number, date and issuer fields are loaded only when a
        // document type is stored. Otherwise they stay null.
        if (adw_2.Doc_Type_ID != null)
        {
            ConfirmDocTypeSelected=  ConfirmDocType.FirstOrDefault(x => x.ID == adw_2.Doc_Type_ID);
            if (ConfirmDocTypeSelected != null)
            {
              if (ConfirmDocTypeSelected.Name != null)
              {
                if (ConfirmDocTypeSelected.Name.ToLower() == "прочее")
                {
                  ConfirmDocName_Vis = true;
                }
                else
                {
                  ConfirmDocName_Vis = false;
                }
              }
            }
          ConfirmDocName = adw_2.Doc_Name;
          ConfirmDocSerLat = adw_2.Ser_Lat;
          ConfirmDocSerRus = adw_2.Ser_Rus;
          ConfirmDocNum = adw_2.Doc_Num;
          if (adw_2.Doc_Date != null)
          {
            ConfirmDocDateMaskedEditBox = (DateTime)adw_2.Doc_Date;
          }
          ConfirmDocKemVyd = adw_2.Doc_Kem_Vyd;
          ConfirmDocKemVydPodr = adw_2.Doc_Kem_Vyd_Podr;
        }
        AktNum = adw_2.Akt_Num;
        AktOrg = adw_2.Akt_Org;
        if (adw_2.Akt_Date != null)
        {
          AktDateMaskedEditBox = (DateTime)adw_2.Akt_Date;
        }

        // A stored value of 1 means a partial birth date: the checkbox is set and each missing
        // part shows as 0.
        if (adw_2.Type_DateBirth == 1)
        {
          DateOs_CheckBox = true;
          DayOs_TextBox = adw_2.DateBirthDay_Os ?? 0;
          MonthOs_TextBox = adw_2.DateBirthMonth_Os ?? 0;
          YearOs_TextBox = adw_2.DateBirthYear_Os ?? 0;
        }
        Phone = adw_2.Phone;
        // A record without a filling date shows today's date and time. GetData later keeps only
        // the date part.
        if (adw_2.DateFilling != null)
        {
          selDate = (DateTime)adw_2.DateFilling;
        }
        else
        {
          selDate = DateTime.Now;
        }
        if (adw_2.Type_PlaceBirth != null)
        {
          selType_PlaceBirth = ((int)adw_2.Type_PlaceBirth);
        }
        Punkt = adw_2.Punkt;
        Distr = adw_2.Distr;
        Region = adw_2.Region;
        Country = adw_2.Country;
        Citizenship = adw_2.Citizenship;
        Reg_Addr = adw_2.Reg_Addr;
        Reg_Index = adw_2.Reg_Index;
        Fakt_Addr = adw_2.Fakt_Addr;
        Fakt_Index = adw_2.Fakt_Index;
        codezags = adw_2.Akt_Code;
      }
      else
      {
        adw_2 = new FormsADW_2();
        selDate = DateTime.Now;
        numSpinEditor = num;
        ConfirmDocTypeSelected = ConfirmDocType.FirstOrDefault(x => x.ID == 0);
        ConfirmDocName_Vis = false;
      }
    }
    /// <summary>
    /// Stops at the first missing field, so only one message appears per save attempt, and the
    /// surname is checked before the first name.
    /// </summary>
    bool validation()
    {
      bool result = true;

      if (string.IsNullOrEmpty(LastName_))
      {
        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Поле Фамилия обязательно к заполнению!", "Ok", null);
        result = false;
        return result;
      }
      if (string.IsNullOrEmpty(FirstName_))
      {
        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Поле Имя обязательно к заполнению!", "Ok", null);
        result = false;
        return result;
      }

      return result;
    }
    /// <summary>
    /// Copies every form property into adw_2. It runs before the add/edit branch, so adw_2 is
    /// changed even when the duplicate check then blocks the save.
    /// </summary>
    void GetData()
    {
      adw_2.FirstName = FirstName_;
      adw_2.StaffID = StaffID;
      adw_2.LastName = LastName_;
      adw_2.MiddleName = MiddleName_;
      // Keeps only the digits and left-pads them with zeros to 12 characters. For example, "12-34"
      // becomes "1234", then "000000001234". Null or empty input is stored unchanged.
      adw_2.INN = !string.IsNullOrEmpty(innText) ? new string((innText ?? "").Where(char.IsDigit).ToArray()).PadLeft(12, '0') : innText;
      adw_2.Akt_Code = codezags;
      // Cancellation is stored as the marker text or as an empty string; the load code treats any
      // non-empty value as set.
      adw_2.MiddleNameCancel = isAnnulOt ?  "ОТМЕНЕНО" : "";
      adw_2.FirstNameCancel = isAnnulIm ? "ОТМЕНЕНО" : "";
      adw_2.LastNameCancel = isAnnulFam ? "ОТМЕНЕНО" : "";
      adw_2.INNCancel = isAnnulINN ? "ОТМЕНЕНО" : "";
      adw_2.PlaceBirthCancel = PlaceBirthCancel ? "ОТМЕНЕНО" : "";
      adw_2.AktCancel = AktCancel ? "ОТМЕНЕНО" : "";
      adw_2.RegAddressCancel = RegAddressCancel ? "ОТМЕНЕНО" : "";
      adw_2.FaktAddressCancel = FaktAddressCancel ? "ОТМЕНЕНО" : "";
      adw_2.Num = (short?)(numSpinEditor);

      // When neither button is chosen, Sex is not written, so the record keeps whatever value it
      // already had.
      if (SexMRadioButton|| SexFRadioButton)
      {
        adw_2.Sex = (byte?)(SexMRadioButton ? 0 : 1);
      }
      // A full date is stored only in full-date mode; the time part is dropped.
      if (DateBirth_MaskedEditBox != null && !DateOs_CheckBox)
      {
        adw_2.DateBirth = ((DateTime)DateBirth_MaskedEditBox).Date;
      }
      else
      {
        adw_2.DateBirth = null;
      }
      adw_2.Type_DateBirth = (short?)(DateOs_CheckBox ? 1 : 0);
      // The three partial parts are written only in partial mode. Otherwise, values already on the
      // record stay as they were.
      if (DateOs_CheckBox)
      {
        adw_2.DateBirthDay_Os = (short?)(DayOs_TextBox);
        adw_2.DateBirthMonth_Os = (short?)(MonthOs_TextBox);
        adw_2.DateBirthYear_Os = (short?)(YearOs_TextBox);
      }
      adw_2.Phone = Phone;
      adw_2.DateFilling = selDate?.Date;
      // Stamped on every save, in both add and edit modes.
      adw_2.DateUpdate = DateTime.Now;
      // The round trip through a string yields the same number, but short.Parse throws
      // OverflowException for values outside the short range.
      adw_2.Type_PlaceBirth = short.Parse(selType_PlaceBirth.ToString());
      adw_2.Punkt = Punkt;
      adw_2.Distr = Distr;
      adw_2.Region = Region;
      adw_2.Country = Country;
      adw_2.Citizenship = Citizenship;
      adw_2.Fakt_Addr = Fakt_Addr;
      adw_2.Fakt_Index = Fakt_Index;
      adw_2.Reg_Addr = Reg_Addr;
      adw_2.Reg_Index = Reg_Index;
      // The blank ID 0 entry, or no selection at all, saves as a null type ID.
      if (ConfirmDocTypeSelected == null || ConfirmDocTypeSelected.ID == 0)
      {
        adw_2.Doc_Type_ID = null;
      }
      else
      {
        adw_2.Doc_Type_ID = ConfirmDocTypeSelected.ID;
      }
      adw_2.Doc_Name = ConfirmDocName;
      adw_2.Ser_Lat = ConfirmDocSerLat;
      adw_2.Ser_Rus = ConfirmDocSerRus;
      adw_2.Doc_Num = ConfirmDocNum;
      // Only the date part is kept; a cleared picker saves null.
      if (ConfirmDocDateMaskedEditBox == null)
      {
        adw_2.Doc_Date = null;
      }
      else
      {
        adw_2.Doc_Date = ConfirmDocDateMaskedEditBox.Value.Date;
      }
      adw_2.Doc_Kem_Vyd = ConfirmDocKemVyd;
      adw_2.Doc_Kem_Vyd_Podr = ConfirmDocKemVydPodr;
      adw_2.Akt_Num = AktNum;
      adw_2.Akt_Org = AktOrg;
      // Only the date part is kept; a cleared picker, or one cleared by AktCancel, saves null.
      if (AktDateMaskedEditBox != null)
      {
        adw_2.Akt_Date = AktDateMaskedEditBox.Value.Date;
      }
      else
      {
        adw_2.Akt_Date = null;
      }
    }
    void saveBtn_Click()
    {
      // Surname and name are required; validation() shows the first one missing.
      if (!validation()) return;
      // Runs after validation and before the branch on action, so both the add and the edit paths
      // save the freshly copied values.
      GetData();
      cleanData = false;
      switch (action)
      {
        case "add":
          try
          {
            // On success, the window closes. On any exception, the message is shown and the window
            // stays open so the user can retry.
            db.FormsADW_2.Add(adw_2);
            db.SaveChanges();
            _mainWindow.Close();
          }
          catch (Exception e)
          {
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка! " + e.Message, "Ok", null);
          }
          break;
        case "edit":
          try
          {
            // Blocks an edit when another record for the same staff member already has this
            // number. For example, if staff 5 has record ID 10 with Num 3, changing record 11 to
            // Num 3 is refused. The add path runs no such check.
            if (db.FormsADW_2.Any(x => (x.StaffID == StaffID) && (x.ID != adw_2.ID && (x.Num == adw_2.Num))))
            {
              _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Дублирование записи.\r\nФорма АДВ-2 с таким номером уже есть в базе данных!", "Ok", null);
              return;
            }

            // Setting the state to Modified makes EF Core's SaveChanges write every mapped column
            // of adw_2, not just the ones that changed.
            db.Entry(adw_2).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            db.SaveChanges();
            _mainWindow.Close();
          }
          catch (Exception e)
          {
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "При сохранении данных произошла ошибка! " + e.Message, "Ok", null);
          }
          break;
      }
    }

    /// <summary>
    /// Clears both parts of the actual address, without changing the cancel flag or any enable
    /// flags.
    /// </summary>
    public void del2_Click()
    {
      Fakt_Index = "";
      Fakt_Addr = "";
    }

    /// <summary>
    /// Clears both parts of the registered address, without changing the cancel flag or any enable
    /// flags.
    /// </summary>
    public void del1_Click()
    {
      Reg_Index = "";
      Reg_Addr = "";
    }

    /// <summary>
    /// An ID and display-name pair used for the document-type picker. ToString returns Name, so the
    /// list shows the type code.
    /// </summary>
    public class Insurerlist
    {
      public long ID { get; set; }
      public string Name { get; set; }

      public override string ToString()
      {
        return Name;
      }
    }
  }
}
