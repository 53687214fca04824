/*
 * Drives an edit form for one preferential-service record (FormsSZV_STAJ_2023_StajLgot) that
 * belongs to a parent service row. The constructor fills every code list from the database, then
 * either prepares a blank record ("add") or copies an existing record into the bound properties
 * ("edit"), and finally runs checkRules once. Selection setters re-run checkRules, which enables
 * or disables field groups and clears territorial values that no longer apply. On save, validation
 * checks text fields and uniqueness against the sibling records. getValues then writes the form
 * into the record, puts it into FormsStaj_Stat.Lgot and sets FormsOptions.isSaveBtn before the
 * close action runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels.FormsEFS.Staj;

public class StajLgotFrmViewModel : ViewModelBase, INotifyPropertyChanged
{
    /// <summary>
    /// One database context per form instance; GetData, Controls_Insert, After_Vred_Btn_Click and
    /// getValues all read lookup tables through it.
    /// </summary>
    private pu6Entities db = new pu6Entities();
    private Logging log = new Logging();
    private IDialogService _dialogService;
    private Window _mainWindow;
    /// <summary>
    /// Parent service rows; validation uses the row at rowindex to find sibling preferential
    /// records.
    /// </summary>
    public List<FormsSZV_STAJ_2023_StajOsn>? StajOsnData { get; set; }
    /// <summary>
    /// The record passed in for editing; null in "add" mode.
    /// </summary>
    public FormsSZV_STAJ_2023_StajLgot? formData { get; set; }
    public Action? CloseAction { get; set; }
    /// <summary>
    /// Mode captured once from FormsOptions.Action in the constructor ("add" or "edit"), so later
    /// changes to that global value do not affect this form.
    /// </summary>
    public string? action { get; set; }
    /// <summary>
    /// Index into StajOsnData of the parent row whose FormsSZV_STAJ_2023_StajLgot collection is
    /// checked for duplicates.
    /// </summary>
    public int rowindex { get; set; }
    public ReactiveCommand<Unit, Unit> SaveBtn { get; }
    public ReactiveCommand<Unit, Unit> Vred_Btn { get; }
    public ReactiveCommand<Unit, Unit> ClearTerrUslBtn { get; }
    public ReactiveCommand<Unit, Unit> ClearOsobUslTrudaBtn { get; }
    public ReactiveCommand<Unit, Unit> ClearKodPosiciiSpiskaBtn { get; }
    public ReactiveCommand<Unit, Unit> ClearIschislStrahStajBtn { get; }
    public ReactiveCommand<Unit, Unit> ClearDopSvedBtn { get; }
    public ReactiveCommand<Unit, Unit> ClearUslDosrNaznBtn { get; }
    public ReactiveCommand<Unit, Unit> ClearSpecOcenkaUslTrudaBtn { get; }
    /// <summary>
    /// Record that getValues fills. In "edit" mode it is the same object as formData, so saving
    /// changes the caller's record in place.
    /// </summary>
    public FormsSZV_STAJ_2023_StajLgot? changed { get; set; }
    public int Osn_Index { get; set; }
    public int number_lgot { get; set; }

    private CustomItem _SelctedKodComboxTer = new CustomItem();
    /// <summary>
    /// Re-entrancy guard: while true, checkRules returns at once, so batch loads and clearing done
    /// inside checkRules do not trigger nested rule runs.
    /// </summary>
    private bool _loadingRules;

    public StajLgotFrmViewModel(Window mainWindow, FormsSZV_STAJ_2023_StajLgot? os = null,
        List<FormsSZV_STAJ_2023_StajOsn>? os2 = null, int osn_index = 0, int number = 0)
    {
        // Any exception here is logged and not rethrown, so the constructor always returns an
        // instance.
        try
        {
            formData = os;
            _mainWindow = mainWindow;
            Osn_Index = osn_index;
            number_lgot = number;
            _dialogService = new DialogService();
            action = FormsOptions.Action;
            // Stays false unless SaveBtn_Click finishes both validation and getValues.
            FormsOptions.isSaveBtn = false;
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            Vred_Btn = ReactiveCommand.Create(Vred_Btn_Click);
            ClearTerrUslBtn = ReactiveCommand.Create(ClearTerrUslBtn_Click);
            ClearOsobUslTrudaBtn = ReactiveCommand.Create(ClearOsobUslTrudaBtn_Click);
            ClearKodPosiciiSpiskaBtn = ReactiveCommand.Create(ClearKodPosiciiSpiskaBtn_Click);
            ClearIschislStrahStajBtn = ReactiveCommand.Create(ClearIschislStrahStajBtn_Click);
            ClearDopSvedBtn = ReactiveCommand.Create(ClearDopSvedBtn_Click);
            ClearUslDosrNaznBtn = ReactiveCommand.Create(ClearUslDosrNaznBtn_Click);
            ClearSpecOcenkaUslTrudaBtn = ReactiveCommand.Create(ClearSpecOcenkaUslTrudaBtn_Click);

            // The lists must exist before GetData, because GetData only adds items to them.
            Kod = new ObservableCollection<CustomItem>();
            KodComboxPensiya = new ObservableCollection<CustomItem>();
            KodComboxDopSved = new ObservableCollection<CustomItem>();
            KodComboxVznos = new ObservableCollection<CustomItem>();
            KodComboxSpisok = new ObservableCollection<CustomItem>();
            KodComboxTrud = new ObservableCollection<CustomItem>();
            KodComboxTer = new ObservableCollection<CustomItem>();

            GetData();
            // GetData gives the placeholder a null Code. Setting it to an empty string makes it
            // show as empty text through CustomItem.ToString.
            var emptyItem = KodComboxTer.FirstOrDefault(x => x.ID == 0);
            if (emptyItem != null)
            {
                emptyItem.Code = "";
            }
            StajLgotFrmViewModel_Load(os2);
            // Runs the rules once after loading, because the loads below suppress checkRules
            // through _loadingRules.
            checkRules();
        }
        catch (Exception e)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
        }
    }

    public void StajLgotFrmViewModel_Load(List<FormsSZV_STAJ_2023_StajOsn>? os22)
    {
        try
        {
            StajOsnData = os22;
            // Edit mode uses the parent index passed to the constructor; other modes take the
            // shared FormsOptions.RowIndex. A negative value is clamped to 0, and the range is
            // rechecked before any list access.
            rowindex = action == "edit" ? Osn_Index : FormsOptions.RowIndex;
            if (rowindex < 0) rowindex = 0;
            switch (action)
            {
                case "add":
                    changed = new FormsSZV_STAJ_2023_StajLgot();

                    // Suppresses checkRules while several rule-triggering selections are reset one
                    // after another.
                    _loadingRules = true;
                    try
                    {
                        // Each list starts with the ID 0 placeholder from GetData, so selecting
                        // the first item leaves the field unset. An empty list gives null and
                        // index -1.
                        SelctedKodComboxTer = KodComboxTer.FirstOrDefault();
                        SelctedKodComboxTerIndex = SelctedKodComboxTer != null ? 0 : -1;
                        SelectedKodComboxTrud = KodComboxTrud.FirstOrDefault();
                        SelectedKodComboxTrudIndex = SelectedKodComboxTrud != null ? 0 : -1;
                        SelectedKodComboxVznos = KodComboxVznos.FirstOrDefault();
                        SelectedKodComboxVznosIndex = SelectedKodComboxVznos != null ? 0 : -1;
                        SelectedKodComboxDopSved = KodComboxDopSved.FirstOrDefault();
                        SelectedKodComboxDopSvedIndex = SelectedKodComboxDopSved != null ? 0 : -1;
                        SelectedKodComboxPensiya = KodComboxPensiya.FirstOrDefault();
                        SelectedKodComboxPensiyaIndex = SelectedKodComboxPensiya != null ? 0 : -1;
                        SelectedKod = Kod.FirstOrDefault();
                        SelectedKodIndex = SelectedKod != null ? 0 : -1;
                        KoefNumeric = "";
                        StavkaNumeric = "";
                        TretParamtrVtorText = "";
                        _kodVredOsnId = null;
                        KodComboxSpisok2 = "";
                    }
                    finally
                    {
                        // Released in finally so an exception cannot leave rules switched off for
                        // the rest of the form's life.
                        _loadingRules = false;
                    }

                    if (StajOsnData != null && rowindex >= 0 && rowindex < StajOsnData.Count)
                    {
                        var items_no_order = StajOsnData[rowindex].FormsSZV_STAJ_2023_StajLgot;
                        // Proposes the next free number as the largest existing Number plus one.
                        // For example, siblings numbered 1 and 3 give 4, and no siblings give 1.
                        // Max ignores null Numbers; if every Number is null, the result is 0 + 1 =
                        // 1.
                        NumberDop = items_no_order.Count == 0 ? 1 : items_no_order.Max(x => x.Number).GetValueOrDefault() + 1;
                    }
                    else
                    {
                        NumberDop = 1;
                    }

                    break;
                case "edit":
                    // Edits the caller's object directly; a new blank record is used only if none
                    // was passed.
                    changed = formData ?? new FormsSZV_STAJ_2023_StajLgot();
                    Controls_Insert();
                    break;
            }
        }
        catch (Exception e)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
        }
    }

    /// <summary>
    /// Copies formData into the bound properties. Each saved ID is looked up in its code list; a
    /// null or unknown ID falls back to the first item, the placeholder. Indices come from IndexOf,
    /// which relies on CustomItem.Equals matching both ID and Code.
    /// </summary>
    public void Controls_Insert()
    {
        var items = formData;
        if (items == null) return;

        // Keeps the selection setters from firing checkRules for each field; the constructor runs
        // the rules once afterwards.
        _loadingRules = true;
        try
        {
        // A record with no Number is shown as 1.
        NumberDop = items.Number.GetValueOrDefault(1);

        SelctedKodComboxTer = KodComboxTer.FirstOrDefault(x => x.ID == items.TerrUslID.GetValueOrDefault()) ??
                              KodComboxTer.FirstOrDefault();
        SelctedKodComboxTerIndex = SelctedKodComboxTer != null ? KodComboxTer.IndexOf(SelctedKodComboxTer) : -1;
        // Remembers the hazardous-code ID so getValues can prefer that exact row when several rows
        // share the same code text.
        _kodVredOsnId = items.KodVred_OsnID;
        var kodVred = items.KodVred_OsnID.HasValue
            ? db.KodVred_2.FirstOrDefault(x => x.ID == items.KodVred_OsnID)
            : null;
        KodComboxSpisok2 = kodVred != null ? kodVred.Code : "";
        // Null, zero or negative values show as empty text. Otherwise the value is formatted with
        // two decimals in the current culture, so 1.5 shows as "1.50" or "1,50";
        // TryParseOptionalDecimal accepts either separator when saving.
        KoefNumeric = items.TerrUslKoef is > 0 ? items.TerrUslKoef.Value.ToString("0.00") : "";
        StavkaNumeric = items.TerrUslStavka is > 0 ? items.TerrUslStavka.Value.ToString("0.00") : "";

        SelectedKodComboxTrud = KodComboxTrud.FirstOrDefault(x => x.ID == items.OsobUslTrudaID.GetValueOrDefault()) ??
                                KodComboxTrud.FirstOrDefault();
        SelectedKodComboxTrudIndex = SelectedKodComboxTrud != null ? KodComboxTrud.IndexOf(SelectedKodComboxTrud) : -1;
        SelectedKodComboxVznos = KodComboxVznos.FirstOrDefault(x => x.ID == items.IschislStrahStajOsnID.GetValueOrDefault()) ??
                                 KodComboxVznos.FirstOrDefault();
        SelectedKodComboxVznosIndex = SelectedKodComboxVznos != null ? KodComboxVznos.IndexOf(SelectedKodComboxVznos) : -1;
        SelectedKodComboxDopSved = KodComboxDopSved.FirstOrDefault(x => x.ID == items.IschislStrahStajDopID.GetValueOrDefault()) ??
                                   KodComboxDopSved.FirstOrDefault();
        SelectedKodComboxDopSvedIndex = SelectedKodComboxDopSved != null ? KodComboxDopSved.IndexOf(SelectedKodComboxDopSved) : -1;
        // Missing numeric parameters are shown as 0. getValues writes them back as given, so a
        // null becomes 0 after saving.
        PervParamtrPerv = items.Osn1Param.HasValue ? items.Osn1Param.Value : 0;
        VtorParamtrPerv = items.Osn2Param.HasValue ? items.Osn2Param.Value : 0;

        SelectedKodComboxPensiya = KodComboxPensiya.FirstOrDefault(x => x.ID == items.UslDosrNaznID.GetValueOrDefault()) ??
                                  KodComboxPensiya.FirstOrDefault();
        SelectedKodComboxPensiyaIndex = SelectedKodComboxPensiya != null ? KodComboxPensiya.IndexOf(SelectedKodComboxPensiya) : -1;
        PervParamtrVtor = items.UslDosrNazn1Param.HasValue ? items.UslDosrNazn1Param.Value : 0;
        VtorParamtrVtor = items.UslDosrNazn2Param.HasValue ? items.UslDosrNazn2Param.Value : 0;
        TretParamtrVtor = items.UslDosrNaznStavka;
        TretParamtrVtorText = items.UslDosrNaznStavka is > 0 ? items.UslDosrNaznStavka.Value.ToString("0.00") : "";

        SelectedKod = Kod.FirstOrDefault(x => x.ID == items.SpecOcenkaUslTrudaID.GetValueOrDefault()) ??
                      Kod.FirstOrDefault();
        SelectedKodIndex = SelectedKod != null ? Kod.IndexOf(SelectedKod) : -1;

        placeTextBox = items.WorkplaceNumber;
        }
        finally
        {
            _loadingRules = false;
        }
    }

    /// <summary>
    /// Parses an optional non-negative decimal. Blank text counts as valid with no value. Otherwise
    /// spaces are removed and a comma becomes a dot before invariant-culture parsing, so "1 234,5"
    /// becomes 1234.5. Negative numbers and unparseable text return false.
    /// </summary>
    private static bool TryParseOptionalDecimal(string? raw, out decimal? value)
    {
        if (string.IsNullOrWhiteSpace(raw))
        {
            value = null;
            return true;
        }

        if (decimal.TryParse(raw.Trim().Replace(" ", "").Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var parsed) &&
            parsed >= 0)
        {
            value = parsed;
            return true;
        }

        value = null;
        return false;
    }
    
    /// <summary>
    /// Callback after the hazardous-code dialog closes. A zero Transport.ID means nothing was
    /// picked, and the current code is kept.
    /// </summary>
    public void After_Vred_Btn_Click()
    {
        if (Transport.ID != 0)
        {
            try
            {
                var os = db.KodVred_2.Where(x => x.ID == Transport.ID).FirstOrDefault();
                if (os != null)
                {
                    _kodVredOsnId = os.ID;
                    KodComboxSpisok2 = os.Code;
                    // Also stores the picked ID on FormsSZV_STAJ_2023_StajLgotModel besides this
                    // form's own fields.
                    FormsSZV_STAJ_2023_StajLgotModel.KodVred_OsnID = os.ID;
                }
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }
    }


    public void Vred_Btn_Click()
    {
        // Zeroing Transport.ID first lets After_Vred_Btn_Click tell a real pick from a dialog that
        // was closed without one.
        Transport.ID = 0;
        // Opens the code dialog in selection mode. This form already copied its own mode into
        // action, so overwriting the global value does not change it.
        FormsOptions.Action = "selection";
        _dialogService.ShowDialog_KodVred(_mainWindow, After_Vred_Btn_Click);
    }

    /// <summary>
    /// Resets the territorial selection to the placeholder and clears the coefficient. Setting
    /// SelctedKodComboxTer reruns checkRules, unless the call comes from checkRules itself.
    /// </summary>
    public void ClearTerrUslBtn_Click()
    {
        if (KodComboxTer.Count > 0)
        {
            SelctedKodComboxTerIndex = 0;
            SelctedKodComboxTer = KodComboxTer[0];
        }
        else
        {
            // With no items loaded, a detached empty item is selected so later code still sees a
            // non-null selection with ID 0.
            SelctedKodComboxTer = new CustomItem { ID = 0, Code = "" };
        }

        KoefNumeric = "";
    }

    /// <summary>
    /// Resets the special working condition and also drops the hazardous position code tied to it.
    /// </summary>
    public void ClearOsobUslTrudaBtn_Click()
    {
        if (KodComboxTrud.Count > 0)
        {
            SelectedKodComboxTrudIndex = 0;
            SelectedKodComboxTrud = KodComboxTrud[0];
        }


        KodComboxSpisok2 = "";
        // Both the displayed code and the remembered ID are cleared so getValues writes a null
        // KodVred_OsnID.
        _kodVredOsnId = null;
    }

    public void ClearKodPosiciiSpiskaBtn_Click()
    {
        KodComboxSpisok2 = "";
        _kodVredOsnId = null;
    }

    /// <summary>
    /// Resets both the main and the additional insurance-service codes.
    /// </summary>
    public void ClearIschislStrahStajBtn_Click()
    {
        if (KodComboxVznos.Count > 0)
        {
            SelectedKodComboxVznosIndex = 0;
            SelectedKodComboxVznos = KodComboxVznos[0];
        }

        if (KodComboxDopSved.Count > 0)
        {
            SelectedKodComboxDopSvedIndex = 0;
            SelectedKodComboxDopSved = KodComboxDopSved[0];
        }
    }

    public void ClearDopSvedBtn_Click()
    {
        if (KodComboxDopSved.Count > 0)
        {
            SelectedKodComboxDopSvedIndex = 0;
            SelectedKodComboxDopSved = KodComboxDopSved[0];
        }
    }

    public void ClearUslDosrNaznBtn_Click()
    {
        if (KodComboxPensiya.Count > 0)
        {
            SelectedKodComboxPensiyaIndex = 0;
            SelectedKodComboxPensiya = KodComboxPensiya[0];
        }
    }

    /// <summary>
    /// Resets the special-assessment code and also clears the workplace number.
    /// </summary>
    public void ClearSpecOcenkaUslTrudaBtn_Click()
    {
        if (Kod.Count > 0)
        {
            SelectedKodIndex = 0;
            SelectedKod = Kod[0];
        }

        placeTextBox = "";
    }

    /// <summary>
    /// Writes the form into changed and returns false only when an exception occurs (after showing
    /// it). A placeholder selection (ID 0) and any numeric value that is blank, zero or invalid are
    /// stored as null.
    /// </summary>
    private bool getValues()
    {
        try
        {
            changed ??= new FormsSZV_STAJ_2023_StajLgot();

            changed.Number = NumberDop;
            changed.TerrUslID = SelctedKodComboxTer?.ID > 0 ? SelctedKodComboxTer.ID : null;
            // The coefficient is kept only while checkRules allows it for the current territorial
            // code; otherwise it is saved as null even if text remains.
            if (IsTerrKoefEnabled && TryParseOptionalDecimal(KoefNumeric, out var koef) && koef.HasValue && koef.Value > 0)
            {
                changed.TerrUslKoef = koef.Value;
            }
            else
            {
                changed.TerrUslKoef = null;
            }

            if (TryParseOptionalDecimal(StavkaNumeric, out var stavka) && stavka.HasValue && stavka.Value > 0)
            {
                changed.TerrUslStavka = stavka.Value;
            }
            else
            {
                changed.TerrUslStavka = null;
            }

            changed.OsobUslTrudaID =
                SelectedKodComboxTrud?.ID > 0 ? SelectedKodComboxTrud.ID : null;
            // Blank text saves no hazardous code. Otherwise the remembered ID is used if that row
            // still has the same code. If not, the first row with that code text is used, and no
            // matching row gives null.
            if (string.IsNullOrWhiteSpace(KodComboxSpisok2))
            {
                changed.KodVred_OsnID = null;
            }
            else
            {
                var codeVred = KodComboxSpisok2.Trim();
                var matched = _kodVredOsnId.HasValue
                    ? db.KodVred_2.FirstOrDefault(x => x.ID == _kodVredOsnId.Value && x.Code == codeVred)
                    : null;
                matched ??= db.KodVred_2.FirstOrDefault(x => x.Code == codeVred);
                changed.KodVred_OsnID = matched?.ID;
            }

            changed.IschislStrahStajOsnID =
                SelectedKodComboxVznos?.ID > 0 ? SelectedKodComboxVznos.ID : null;
            changed.IschislStrahStajDopID =
                SelectedKodComboxDopSved?.ID > 0 ? SelectedKodComboxDopSved.ID : null;

            changed.Osn1Param = PervParamtrPerv;
            changed.Osn2Param = VtorParamtrPerv;

            changed.UslDosrNaznID =
                SelectedKodComboxPensiya?.ID > 0 ? SelectedKodComboxPensiya.ID : null;

            changed.UslDosrNazn1Param = PervParamtrVtor;
            changed.UslDosrNazn2Param = VtorParamtrVtor;
            if (TryParseOptionalDecimal(TretParamtrVtorText, out var tret) && tret.HasValue && tret.Value > 0)
            {
                changed.UslDosrNaznStavka = tret.Value;
            }
            else
            {
                changed.UslDosrNaznStavka = null;
            }

            changed.SpecOcenkaUslTrudaID =
                SelectedKod?.ID > 0 ? SelectedKod.ID : null;

            // Whitespace-only input saves as null; other input is trimmed.
            changed.WorkplaceNumber = !string.IsNullOrWhiteSpace(placeTextBox) ? placeTextBox.Trim() : null;

            // Hands the result back through the shared FormsStaj_Stat.Lgot list, which holds only
            // this record afterwards.
            FormsStaj_Stat.Lgot.Clear();
            FormsStaj_Stat.Lgot.Add(changed);
            return true;
        }
        catch (Exception e)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                "При сохранении данных произошла ошибка: " + e.Message, "Ok");
            return false;
        }
    }


    /// <summary>
    /// Order matters: getValues runs only after validation passes, and the form closes only when
    /// both succeed.
    /// </summary>
    public void SaveBtn_Click()
    {
        try
        {
            if (validation())
            {
                if (getValues())
                {
                    FormsOptions.isSaveBtn = true;
                    CloseAction?.Invoke();
                }
            }
        }
        catch (Exception e)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                "При сохранении записи произошла ошибка: " + e.Message, "Ok");
        }
    }

    /// <summary>
    /// The three text-field checks stop at the first failure with one message. The checks after
    /// them all run, each showing its own message, and any one of them makes the result false.
    /// </summary>
    private bool validation()
    {
        var rez = true;

        if (IsTerrKoefEnabled && !TryParseOptionalDecimal(KoefNumeric, out _))
        {
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                "Некорректное значение поля 'Коэффициент'", "Ok");
            return false;
        }

        if (!TryParseOptionalDecimal(StavkaNumeric, out _))
        {
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                "Некорректное значение поля 'Доля ставки'", "Ok");
            return false;
        }

        if (!TryParseOptionalDecimal(TretParamtrVtorText, out _))
        {
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                "Некорректное значение поля 'Третий параметр'", "Ok");
            return false;
        }

        // Uniqueness checks run only when rowindex points to an existing parent row; otherwise
        // they are skipped.
        var arr_index_correct = StajOsnData != null && rowindex >= 0 && rowindex < StajOsnData.Count;
        // True only for a real territorial code: not the placeholder, with non-empty code text.
        // Without one, the territorial uniqueness check is skipped.
        var dataCorrectTerm =
            SelctedKodComboxTer != null &&
            (SelctedKodComboxTer.ID != 0 && !string.IsNullOrEmpty(SelctedKodComboxTer.Code));
        

        switch (action)
        {
            case "add":
                if (arr_index_correct)
                {
                    var items = StajOsnData![rowindex].FormsSZV_STAJ_2023_StajLgot;
                    
                    // In "add" mode, any sibling with the same Number is a conflict.
                    if (items.Any(x => x.Number == NumberDop))
                    {
                        rez = false;
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                            "Дублирование по ключу уникальности. Исправьте порядковый номер", "Ok");
                    }

                    // A sibling conflicts if it has the same territorial ID or if its loaded
                    // TerrUsl has the same code text.
                    if (dataCorrectTerm && items.Any(x => x.TerrUslID == SelctedKodComboxTer.ID || (x.TerrUsl != null && x.TerrUsl.Code == SelctedKodComboxTer.Code)))
                    {
                        rez = false;
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                            $"Код [{SelctedKodComboxTer.Code}] 'Территориальных условий' уже есть в записях о льготном стаже", "Ok");
                    }
                }


                break;
            case "edit":
                if (arr_index_correct)
                {
                    var items = StajOsnData![rowindex].FormsSZV_STAJ_2023_StajLgot;

                    // Leaves out the record being edited: by reference always, and also by ID when
                    // formData has a non-zero ID. For example, if formData.ID is 5, any sibling
                    // with ID 5 is skipped even when it is another instance.
                    var items_else = items.Where(x => x != formData && (formData == null || formData.ID == 0 || x.ID != formData.ID));
                    
                    if (items_else.Any(x => x.Number == NumberDop))
                    {
                        rez = false;
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                            "Дублирование по ключу уникальности. Исправьте порядковый номер", "Ok");
                    }

                    if (dataCorrectTerm && items_else.Any(x =>
                            x.TerrUslID == SelctedKodComboxTer.ID ||
                            (x.TerrUsl != null && x.TerrUsl.Code == SelctedKodComboxTer.Code)))
                    {
                        rez = false;
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                            $"Код [{SelctedKodComboxTer.Code}] 'Территориальных условий' уже есть в записях о льготном стаже",
                            "Ok");
                    }
                }

                break;
        }

        //error = 302
        var kodsTer = new List<string>
            { "ДЕКРЕТ", "ДЛОТПУСК", "ВАХТА", "МЕСЯЦ", "МЕДНЕТРУД", "ВРНЕТРУД" };
        // When the additional-information code is one of the listed values, all four output
        // parameters must be zero; any positive one fails validation.
        var prmDopSved = SelectedKodComboxDopSved?.Code;

        if (!string.IsNullOrEmpty(prmDopSved) && kodsTer.Contains(prmDopSved))
        {
            var error = "Если элемент 'ЛьготныйСтаж. ДопСведенияИС' имеет значение ДЕКРЕТ, ДЛОТПУСК, ВАХТА, МЕСЯЦ, МЕДНЕТРУД или ВРНЕТРУД, блоки 'ЛьготныйСтаж. ИС. ВыработкаВчасах', 'ЛьготныйСтаж. ИС. ВыработкаКалендарная', 'ЛьготныйСтаж. ВЛ. ВыработкаВчасах' и 'ЛьготныйСтаж. ВЛ. ВыработкаКалендарная' должны отсутствовать";

            if (PervParamtrPerv > 0 || VtorParamtrPerv > 0 ||
                PervParamtrVtor > 0 || VtorParamtrVtor > 0)
            {
                rez = false;
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", error, "Ok");
            }
        }


        //error 314

        if (SelectedKodComboxPensiya?.Code == "27-ПД" && VtorParamtrVtor > 0)
        {
            rez = false;
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!",
                "При значении элемента ‘ЛьготныйСтаж. ВЛ. Основание’ 27-ПД должен быть указан элемент ‘Льготный стаж. ВЛ. ДоляСтавки’, блок ‘ЛьготныйСтаж. ВЛ.ВыработкаКалендарная’ должен отсутствовать, а элемент ‘ЛьготныйСтаж. ВЛ. ВыработкаВчасах. Минуты’ должен отсутствовать либо равен нулю ",
                "Ok");
        }


        return rez;
    }

    /// <summary>
    /// Loads each code list from its table. Every list except the hazardous-code copy gets an ID 0
    /// placeholder with a null Code first, so index 0 always means unset. An exception is logged
    /// and leaves the lists filled only up to the point of failure.
    /// </summary>
    public void GetData()
    {
        try
        {
            var n = db.TerrUsl.ToList();
            var item = new CustomItem
            {
                Code = null,
                ID = 0
            };
            KodComboxTer.Add(item);
            foreach (var i in n)
            {
                var item_i = new CustomItem
                {
                    Code = i.Code,
                    ID = i.ID
                };
                KodComboxTer.Add(item_i);
            }


            var n2 = db.OsobUslTruda.ToList();
            item = new CustomItem
            {
                Code = null,
                ID = 0
            };
            KodComboxTrud.Add(item);
            foreach (var i in n2)
            {
                var item_i = new CustomItem
                {
                    Code = i.Code,
                    ID = i.ID
                };
                KodComboxTrud.Add(item_i);
            }


            var n22 = db.KodVred_2.ToList();
            item = new CustomItem
            {
                Code = null,
                ID = 0
            };
            KodComboxSpisok.Add(item);
            foreach (var i in n22)
            {
                var item_i = new CustomItem
                {
                    Code = i.Code,
                    ID = i.ID
                };
                KodComboxSpisok.Add(item_i);
            }

            var n222 = db.KodVred_2.ToList();
            foreach (var i in n222)
            {
                var item_i = new CustomItem
                {
                    Code = i.Code,
                    ID = i.ID
                };
                KodComboxSpisok.Add(item_i);
            }


            var n3 = db.IschislStrahStajDop.ToList();
            item = new CustomItem
            {
                Code = null,
                ID = 0
            };
            KodComboxDopSved.Add(item);
            foreach (var i in n3)
            {
                var item_i = new CustomItem
                {
                    Code = i.Code,
                    ID = i.ID
                };
                KodComboxDopSved.Add(item_i);
            }

            var n4 = db.IschislStrahStajOsn.ToList();
            item = new CustomItem
            {
                Code = null,
                ID = 0
            };
            KodComboxVznos.Add(item);
            foreach (var i in n4)
            {
                var item_i = new CustomItem
                {
                    Code = i.Code,
                    ID = i.ID
                };
                KodComboxVznos.Add(item_i);
            }


            var n5 = db.UslDosrNazn.ToList();
            item = new CustomItem
            {
                Code = null,
                ID = 0
            };
            KodComboxPensiya.Add(item);
            foreach (var i in n5)
            {
                var item_i = new CustomItem
                {
                    Code = i.Code,
                    ID = i.ID
                };
                KodComboxPensiya.Add(item_i);
            }

            var n6 = db.SpecOcenkaUslTruda.ToList();
            item = new CustomItem
            {
                Code = null,
                ID = 0
            };
            Kod.Add(item);
            foreach (var i in n6)
            {
                var item_i = new CustomItem
                {
                    Code = i.Code,
                    ID = i.ID
                };
                Kod.Add(item_i);
            }
        }
        catch (Exception e)
        {
            log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + e.Message);
        }
    }

    private ObservableCollection<CustomItem> _kod;

    private ObservableCollection<CustomItem> _KodComboxTer;

    private ObservableCollection<CustomItem> _KodComboxTrud;

    private ObservableCollection<CustomItem> _KodComboxSpisok;

    /// <summary>
    /// Text of the selected hazardous position code; it is matched back to a KodVred_2 row on save.
    /// </summary>
    private string? _KodComboxSpisok2;

    private ObservableCollection<CustomItem> _KodComboxVznos;
    private ObservableCollection<CustomItem> _KodComboxDopSved;
    private ObservableCollection<CustomItem> _KodComboxPensiya;
    private string? _KoefNumeric;
    private string? _StavkaNumeric;
    private long _PervParamtrPerv;
    private long _VtorParamtrPerv;
    private long _PervParamtrVtor;
    private long _VtorParamtrVtor;
    private decimal? _TretParamtrVtor;
    private string? _TretParamtrVtorText;
    private long _NumberDop;
    private int _SelctedKodComboxTerIndex;
    private CustomItem _SelectedKodComboxTrud;
    private int _SelectedKodComboxTrudIndex;
    private CustomItem _SelectedKodComboxSpisok;
    private int _SelectedKodComboxSpisokIndex;
    private CustomItem _SelectedKodComboxVznos;
    private int _SelectedKodComboxVznosIndex;
    private CustomItem _SelectedKodComboxDopSved;
    private int _SelectedKodComboxDopSvedIndex;
    private CustomItem _SelectedKodComboxPensiya;
    private int _SelectedKodComboxPensiyaIndex;
    private CustomItem _SelectedKod;
    private int _SelectedKodIndex;
    private string? _placeTextBox;
    /// <summary>
    /// ID of the hazardous-code row picked in the dialog or loaded from the record; null once the
    /// code is cleared.
    /// </summary>
    private long? _kodVredOsnId;

    /// <summary>
    /// Every property setter below raises PropertyChanged even when the value has not changed.
    /// </summary>
    public ObservableCollection<CustomItem> Kod
    {
        get => _kod;
        set
        {
            _kod = value;
            OnPropertyChanged("Kod");
        }
    }

    public ObservableCollection<CustomItem> KodComboxTer
    {
        get => _KodComboxTer;
        set
        {
            _KodComboxTer = value;
            OnPropertyChanged("KodComboxTer");
        }
    }


    public ObservableCollection<CustomItem> KodComboxTrud
    {
        get => _KodComboxTrud;
        set
        {
            _KodComboxTrud = value;
            OnPropertyChanged("KodComboxTrud");
        }
    }


    public ObservableCollection<CustomItem> KodComboxSpisok
    {
        get => _KodComboxSpisok;
        set
        {
            _KodComboxSpisok = value;
            OnPropertyChanged("KodComboxSpisok");
        }
    }


    public string KodComboxSpisok2
    {
        get => _KodComboxSpisok2;
        set
        {
            _KodComboxSpisok2 = value;
            OnPropertyChanged("KodComboxSpisok2");
        }
    }


    public ObservableCollection<CustomItem> KodComboxVznos
    {
        get => _KodComboxVznos;
        set
        {
            _KodComboxVznos = value;
            OnPropertyChanged("KodComboxVznos");
        }
    }

    public ObservableCollection<CustomItem> KodComboxDopSved
    {
        get => _KodComboxDopSved;
        set
        {
            _KodComboxDopSved = value;
            OnPropertyChanged("KodComboxDopSved");
        }
    }

    public ObservableCollection<CustomItem> KodComboxPensiya
    {
        get => _KodComboxPensiya;
        set
        {
            _KodComboxPensiya = value;
            OnPropertyChanged("KodComboxPensiya");
        }
    }

    public string KoefNumeric
    {
        get => _KoefNumeric;
        set
        {
            _KoefNumeric = value;
            OnPropertyChanged("KoefNumeric");
        }
    }

    public string StavkaNumeric
    {
        get => _StavkaNumeric;
        set
        {
            _StavkaNumeric = value;
            OnPropertyChanged("StavkaNumeric");
        }
    }

    public long PervParamtrPerv
    {
        get => _PervParamtrPerv;
        set
        {
            _PervParamtrPerv = value;
            OnPropertyChanged("PervParamtrPerv");
        }
    }

    public long VtorParamtrPerv
    {
        get => _VtorParamtrPerv;
        set
        {
            _VtorParamtrPerv = value;
            OnPropertyChanged("VtorParamtrPerv");
        }
    }

    public long PervParamtrVtor
    {
        get => _PervParamtrVtor;
        set
        {
            _PervParamtrVtor = value;
            OnPropertyChanged("PervParamtrVtor");
        }
    }

    public long VtorParamtrVtor
    {
        get => _VtorParamtrVtor;
        set
        {
            _VtorParamtrVtor = value;
            OnPropertyChanged("VtorParamtrVtor");
        }
    }

    public decimal? TretParamtrVtor
    {
        get => _TretParamtrVtor;
        set
        {
            _TretParamtrVtor = value;
            OnPropertyChanged("TretParamtrVtor");
        }
    }

    public string? TretParamtrVtorText
    {
        get => _TretParamtrVtorText;
        set
        {
            _TretParamtrVtorText = value;
            OnPropertyChanged("TretParamtrVtorText");
        }
    }

    public long NumberDop
    {
        get => _NumberDop;
        set
        {
            _NumberDop = value;
            OnPropertyChanged("NumberDop");
        }
    }

    /// <summary>
    /// One of the three selections (with SelectedKodComboxTrud and SelectedKodComboxDopSved) that
    /// rerun checkRules, because the rules depend on their codes.
    /// </summary>
    public CustomItem SelctedKodComboxTer
    {
        get => _SelctedKodComboxTer;
        set
        {
            _SelctedKodComboxTer = value;
            OnPropertyChanged("SelctedKodComboxTer");
            checkRules();
        }
    }

    /// <summary>
    /// Kept separately from the selected item; the code sets both together.
    /// </summary>
    public int SelctedKodComboxTerIndex
    {
        get => _SelctedKodComboxTerIndex;
        set
        {
            _SelctedKodComboxTerIndex = value;
            OnPropertyChanged("SelctedKodComboxTerIndex");
        }
    }

    public CustomItem SelectedKodComboxTrud
    {
        get => _SelectedKodComboxTrud;
        set
        {
            _SelectedKodComboxTrud = value;
            OnPropertyChanged("SelectedKodComboxTrud");
            checkRules();
        }
    }

    public int SelectedKodComboxTrudIndex
    {
        get => _SelectedKodComboxTrudIndex;
        set
        {
            _SelectedKodComboxTrudIndex = value;
            OnPropertyChanged("SelectedKodComboxTrudIndex");
        }
    }

    public CustomItem SelectedKodComboxSpisok
    {
        get => _SelectedKodComboxSpisok;
        set
        {
            _SelectedKodComboxSpisok = value;
            OnPropertyChanged("SelectedKodComboxSpisok");
        }
    }

    public int SelectedKodComboxSpisokIndex
    {
        get => _SelectedKodComboxSpisokIndex;
        set
        {
            _SelectedKodComboxSpisokIndex = value;
            OnPropertyChanged("SelectedKodComboxSpisokIndex");
        }
    }

    public CustomItem SelectedKodComboxVznos
    {
        get => _SelectedKodComboxVznos;
        set
        {
            _SelectedKodComboxVznos = value;
            OnPropertyChanged("SelectedKodComboxVznos");
        }
    }

    public int SelectedKodComboxVznosIndex
    {
        get => _SelectedKodComboxVznosIndex;
        set
        {
            _SelectedKodComboxVznosIndex = value;
            OnPropertyChanged("SelectedKodComboxVznosIndex");
        }
    }

    public CustomItem SelectedKodComboxDopSved
    {
        get => _SelectedKodComboxDopSved;
        set
        {
            _SelectedKodComboxDopSved = value;
            OnPropertyChanged("SelectedKodComboxDopSved");
            checkRules();
        }
    }

    public int SelectedKodComboxDopSvedIndex
    {
        get => _SelectedKodComboxDopSvedIndex;
        set
        {
            _SelectedKodComboxDopSvedIndex = value;
            OnPropertyChanged("SelectedKodComboxDopSvedIndex");
        }
    }

    public CustomItem SelectedKodComboxPensiya
    {
        get => _SelectedKodComboxPensiya;
        set
        {
            _SelectedKodComboxPensiya = value;
            OnPropertyChanged("SelectedKodComboxPensiya");
        }
    }

    public int SelectedKodComboxPensiyaIndex
    {
        get => _SelectedKodComboxPensiyaIndex;
        set
        {
            _SelectedKodComboxPensiyaIndex = value;
            OnPropertyChanged("SelectedKodComboxPensiyaIndex");
        }
    }

    public CustomItem SelectedKod
    {
        get => _SelectedKod;
        set
        {
            _SelectedKod = value;
            OnPropertyChanged("SelectedKod");
        }
    }

    public int SelectedKodIndex
    {
        get => _SelectedKodIndex;
        set
        {
            _SelectedKodIndex = value;
            OnPropertyChanged("SelectedKodIndex");
        }
    }

    public string? placeTextBox
    {
        get => _placeTextBox;
        set
        {
            _placeTextBox = value;
            OnPropertyChanged("placeTextBox");
        }
    }

    /// <summary>
    /// Every group starts enabled until the constructor's checkRules call sets the real state.
    /// </summary>
    private bool _IsTerrKoefEnabled = true;
    private bool _IsTerrGroupEnabled = true;
    private bool _IsOsobGroupEnabled = true;
    private bool _IsStrahGroupEnabled = true;
    private bool _IsDosrGroupEnabled = true;

    public bool IsTerrKoefEnabled
    {
        get => _IsTerrKoefEnabled;
        set
        {
            _IsTerrKoefEnabled = value;
            OnPropertyChanged("IsTerrKoefEnabled");
        }
    }

    public bool IsTerrGroupEnabled
    {
        get => _IsTerrGroupEnabled;
        set
        {
            _IsTerrGroupEnabled = value;
            OnPropertyChanged(nameof(IsTerrGroupEnabled));
        }
    }

    public bool IsOsobGroupEnabled
    {
        get => _IsOsobGroupEnabled;
        set
        {
            _IsOsobGroupEnabled = value;
            OnPropertyChanged(nameof(IsOsobGroupEnabled));
        }
    }

    public bool IsStrahGroupEnabled
    {
        get => _IsStrahGroupEnabled;
        set
        {
            _IsStrahGroupEnabled = value;
            OnPropertyChanged(nameof(IsStrahGroupEnabled));
        }
    }

    public bool IsDosrGroupEnabled
    {
        get => _IsDosrGroupEnabled;
        set
        {
            _IsDosrGroupEnabled = value;
            OnPropertyChanged(nameof(IsDosrGroupEnabled));
        }
    }

    /// <summary>
    /// Starts false and is set by checkRules from the special working condition code.
    /// </summary>
    private bool _IsKodVredEnabled;

    public bool IsKodVredEnabled
    {
        get => _IsKodVredEnabled;
        set
        {
            _IsKodVredEnabled = value;
            OnPropertyChanged(nameof(IsKodVredEnabled));
        }
    }

    /// <summary>
    /// Derives which inputs are enabled from the current codes. It is guarded by _loadingRules
    /// because ClearTerrUslBtn_Click sets SelctedKodComboxTer, whose setter calls checkRules again.
    /// </summary>
    private void checkRules()
    {
        if (_loadingRules) return;
        _loadingRules = true;
        try
        {
            var kodsWithKoef = new List<string> { "РКС", "РКСМ", "МКС", "МКСР", "РКСР", "МКС-РКСР", "ОКУ" };
            // The coefficient is available only for the listed territorial codes; a null or
            // placeholder selection disables it.
            IsTerrKoefEnabled = SelctedKodComboxTer != null && kodsWithKoef.Contains(SelctedKodComboxTer.Code);

            if (!IsTerrKoefEnabled)
            {
                KoefNumeric = "";
            }

            var val2 = SelectedKodComboxDopSved?.Code ?? "";
            var kodsST = new List<string> { "ДЕТИ", "ДЛДЕТИ", "АДМИНИСТР", "НЕОПЛ", "ЧАЭС" };
            var kodsND = new List<string>
                { "ДОПВЫХ", "ОБЩЕСТ", "ОТСТРАН", "ПРОСТОЙ", "СДКРОВ", "УЧОТПУСК" };

            // For the first list, the special-condition, insurance and early-pension groups are
            // disabled. The territorial group stays enabled only when the code equals the first
            // entry of that list; otherwise the territorial fields are also reset.
            if (!string.IsNullOrEmpty(val2) && kodsST.Contains(val2))
            {
                IsOsobGroupEnabled = false;
                IsStrahGroupEnabled = false;
                IsDosrGroupEnabled = false;
                IsTerrGroupEnabled = kodsST.First() == val2;

                if (!IsTerrGroupEnabled)
                {
                    ClearTerrUslBtn_Click();
                }
            }
            else if (!string.IsNullOrEmpty(val2) && kodsND.Contains(val2))
            {
                ClearTerrUslBtn_Click();
                IsTerrGroupEnabled = false;
                IsOsobGroupEnabled = true;
                IsStrahGroupEnabled = true;
                IsDosrGroupEnabled = true;
            }
            else
            {
                IsTerrGroupEnabled = true;
                IsOsobGroupEnabled = true;
                IsStrahGroupEnabled = true;
                IsDosrGroupEnabled = true;
            }

            var kodOsob = SelectedKodComboxTrud?.Code ?? "";
            // The hazardous position code can be chosen only for these four special working
            // condition codes.
            IsKodVredEnabled = kodOsob is "27-1" or "27-2" or "ЗП12А" or "ЗП12Б";
        }
        finally
        {
            _loadingRules = false;
        }
    }

    /// <summary>
    /// Combo-box item holding a lookup row's ID and code text. ToString shows the code, and
    /// equality compares both ID and Code so IndexOf finds the item even when it is a different
    /// instance.
    /// </summary>
    public class CustomItem
    {
        public string Code { get; set; }
        public long ID { get; set; }

        public override string ToString()
        {
            return Code;
        }

        public override bool Equals(object? obj)
        {
            if (obj is null || !(obj is CustomItem)) return false;

            CustomItem item = (CustomItem)obj;
            return ID == item.ID && Code == item.Code;
        }

        public override int GetHashCode()
        {
            // Combines the same two fields Equals compares, so equal items get equal hash codes.
            return HashCode.Combine(this.ID, this.Code);
        }
    }
}
