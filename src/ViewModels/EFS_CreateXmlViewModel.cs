/*
 * Builds the dialog state for exporting one EFS form record to XML, and builds the XML fragments
 * for a person and for a length-of-service record. The constructor takes the record id from
 * FormsOptions.efsID and derives a default territorial code from the insurer's registration
 * number. It then overlays settings that were saved under the window title. The commands open a
 * folder picker, start the save, or open the XML viewer or check dialog on pathBrowserXML.
 * Save_Settings writes back the same control names that the constructor reads. getStaffElement and
 * getStajElement turn loaded entities into XElements, using namespaces that the caller passes in.
 */
using Avalonia.Controls;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using PU.Models;
using PU.Services;
using PU.Classes;
using Avalonia.Layout;
using Microsoft.EntityFrameworkCore;
using System.Xml.Linq;
using System.IO;
using static PU.Classes.FormsOptions;
using System.Reflection;

namespace PU.ViewModels
{
    public partial class EFS_CreateXmlViewModel : ViewModelBase, INotifyPropertyChanged
    {

        private FormsEFS_2023 EFS;
        private List<FormsZP_Razd_1_Staff> siozp;

        /// <summary>
        /// The constructor queries this context to find the record and its insurer.
        /// </summary>
        pu6Entities db = new pu6Entities();
        Logging log = new Logging();

        /// <summary>
        /// Copied from FormsOptions.efsID at construction and copied again before each save.
        /// </summary>
        long id;

        public List<long> td_ids, staj_ids, zp_ids, dnp_ids, dsv_ids, oss_ids;

        private IDialogService _dialogService;
        private Window _mainWindow;
        private bool _isSavePath = true;
        private bool _markedCheckBox;
        private string _pathBrowser;
        private bool _ShowXMLVisible;

        private bool _useCodCheckBox;

        /// <summary>
        /// Stays "000000" unless the insurer lookup or a saved non-"0" value replaces it.
        /// </summary>
        private string _codeTOPFRTextBox = "000000";

        /// <summary>
        /// When saved settings are restored, this visibility flag is set to match useCodCheckBox.
        /// </summary>
        private bool _isVisCodeTOPFRTextBox;


        public ReactiveCommand<Unit, Unit> OpenPath { get; }
        public ReactiveCommand<Unit, Unit> CreateXML { get; }
        public ReactiveCommand<Unit, Unit> CloseBtn { get; }
        public ReactiveCommand<Unit, Unit> ShowXML { get; }
        public ReactiveCommand<Unit, Unit> CheckPOPD { get; }
        /// <summary>
        /// This path is passed to both the XML viewer dialog and the check dialog.
        /// </summary>
        public string pathBrowserXML { get; set; }

        public EFS_CreateXmlViewModel(Window mainWindow)
        {
            // Any exception in setup is logged with the class and method name instead of being
            // thrown to the caller.
            try
            {
                this._mainWindow = mainWindow;
                this._dialogService = new DialogService();

                this.id = FormsOptions.efsID;

                // The asynchronous handlers are wrapped with CreateFromTask and the synchronous
                // ones with Create.
                OpenPath = ReactiveCommand.CreateFromTask(OpenPath_Click);
                CreateXML = ReactiveCommand.CreateFromTask(CreateXML_Click);
                ShowXML = ReactiveCommand.Create(ShowXML_Click);
                CheckPOPD = ReactiveCommand.Create(CheckPOPD_Click);

                // The Any check comes first because First throws when no row matches the id.
                if (db.FormsEFS_2023.Any(x => x.ID == this.id))
                {
                    // Include loads Insurer in the same query, so the navigation property is
                    // filled when it is read.
                    Insurer ent = db.FormsEFS_2023.Include(x => x.Insurer).First(x => x.ID == this.id).Insurer;

                    // For a 12-character number such as "087-001-0000", removing the dashes gives
                    // "0870010000" and the first six characters give "087001". A 10-character
                    // number falls back to RegNumOld when that value is not empty.
                    if (ent.RegNum.Length == 12) { codeTOPFRTextBox = ent.RegNum.Replace("-", "").Substring(0, 6); }
                    else if (ent.RegNum.Length == 10 && ent.RegNumOld != "") { codeTOPFRTextBox = ent.RegNumOld.Replace("-", "").Substring(0, 6); }
                }

                // Saved settings are matched by window title, so they are only found if the title
                // is the same when saving and loading.
                if (Options.formParams.Any(x => x.name == _mainWindow.Title))
                {
                    FormParams fp = Options.formParams.FirstOrDefault(x => x.name == _mainWindow.Title);

                    // If an entry throws, the remaining entries are skipped without notice, and
                    // the values already applied are kept.
                    try
                    {
                        foreach (WindowData wd in fp.windowData)
                        {
                            switch (wd.control)
                            {
                                case "isSavePath":
                                    // Any value other than "true" gives false.
                                    isSavePath = wd.value == "true" ? true : false;
                                    break;
                                case "pathBrowser":
                                    // The saved path is applied only when isSavePath is true at
                                    // that point. Save_Settings writes isSavePath before
                                    // pathBrowser, so a saved false takes effect first. If no
                                    // isSavePath entry comes first, the default of true lets the
                                    // path through.
                                    if (!isSavePath) { break; }
                                    pathBrowser = wd.value;
                                    break;
                                case "codeTOPFRTextBox":
                                    // "0" means keep the code derived from the registration
                                    // number.
                                    if (wd.value != "0") { codeTOPFRTextBox = wd.value; }
                                    break;
                                case "useCodCheckBox":
                                    useCodCheckBox = wd.value == "true" ? true : false;
                                    isVisCodeTOPFRTextBox = useCodCheckBox;
                                    break;
                                case "markedCheckBox":
                                    markedCheckBox = wd.value == "true" ? true : false;
                                    break;
                            }
                        }
                    } catch { }
                }
            }
            catch (Exception ex) { log.LogError($"{this.GetType().Name}_{MethodBase.GetCurrentMethod().Name}_{ex.Message}"); };
        }

        public async Task CreateXML_Click()
        {
            // efsID is read again because it may have changed since the dialog was built.
            id = FormsOptions.efsID;

            await this.btnSave_Click();
        }

        public void ShowXML_Click()
        {
            _dialogService.ShowDialog_XMLViewer(_mainWindow, null, pathBrowserXML);
        }

        public void CheckPOPD_Click()
        {
            _dialogService.ShowDialog_POPD(_mainWindow, null, pathBrowserXML);
        }

        /// <summary>
        /// Lets the user pick a folder and copies it into both PathText and pathBrowser.
        /// </summary>
        private async Task OpenPath_Click()
        {
            try
            {
                // The folder dialog is parented to a new EFS_List window, not to _mainWindow.
                OpenFolderDialog fileDlg1 = new OpenFolderDialog();
                PU.Views.FormsEFS.EFS_List EFS_List_wnd = new PU.Views.FormsEFS.EFS_List();
                string res1 = await fileDlg1.ShowAsync(EFS_List_wnd);

                // ShowAsync returns null when the dialog is cancelled, and then the previous path
                // is kept.
                if (res1 != null)
                {
                    PathText = res1;
                    pathBrowser = res1;
                }
            }
            catch (Exception ex) { log.LogError($"{this.GetType().Name}_{MethodBase.GetCurrentMethod().Name}_{ex.Message}"); };
        }

        public bool isSavePath
        {
            get => _isSavePath;
            // RaiseAndSetIfChanged sends a notification only when the value actually changes.
            set => this.RaiseAndSetIfChanged(ref _isSavePath, value);
        }

        public bool markedCheckBox
        {
            get => _markedCheckBox;
            set => this.RaiseAndSetIfChanged(ref _markedCheckBox, value);
        }

        public string codeTOPFRTextBox
        {
            get => _codeTOPFRTextBox;
            set => this.RaiseAndSetIfChanged(ref _codeTOPFRTextBox, value);
        }

        public string pathBrowser
        {
            get => _pathBrowser;
            // Unlike the ReactiveUI setters, this setter sends a notification on every assignment,
            // even when the value is the same.
            set { _pathBrowser = value; OnPropertyChanged("pathBrowser"); }
        }

        private string _PathText = "";
        public string PathText
        {
            get => _PathText;
            set
            {
                _PathText = value;
                OnPropertyChanged("PathText");
            }
        }

        /// <summary>
        /// Saves the dialog's options so the constructor can restore them. ReadXml loads the stored
        /// settings first. setFormParams then receives this window's values keyed by the window,
        /// and writeSetting stores the result.
        /// </summary>
        private void Save_Settings()
        {
            MethodsNonStatic mns = new MethodsNonStatic();
            Props p = new Props();
            List<WindowData> wds = new List<WindowData>();
            p.ReadXml();

            // The control names must match the switch cases in the constructor. isSavePath is
            // added before pathBrowser, and the constructor relies on that order.
            wds.Add(new WindowData() { control = "isSavePath", value = isSavePath ? "true" : "false" });
            wds.Add(new WindowData() { control = "pathBrowser", value = pathBrowser });
            wds.Add(new WindowData() { control = "codeTOPFRTextBox", value = codeTOPFRTextBox });
            wds.Add(new WindowData() { control = "useCodCheckBox", value = useCodCheckBox ? "true" : "false" });
            wds.Add(new WindowData() { control = "markedCheckBox", value = markedCheckBox ? "true" : "false" });

            p.setFormParams(_mainWindow, wds);

            mns.writeSetting();
        }

        private Task<bool> ConfirmContinueBirthDateAsync()
        {
            // Returns the result of a Yes/No message box that warns about staff with no birth date
            // and asks whether to continue.
            return _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание!", "В Форме ЕФС-1 обнаружены сотрудники у которых не заполнена ДАТА РОЖДЕНИЯ! \r\nДанное поле является обязательным для заполнения!\r\nВсе равно продолжить?", "YesNo");
        }

        /// <summary>
        /// Builds the ЗЛ element for one staff member. The children appear in this order: СНИЛС,
        /// optional ИНН, ФИО, optional ДатаРождения, СтатусЗЛ and Гражданство.
        /// </summary>
        private XElement getStaffElement(Staff staff, XNamespace pfr, XNamespace УТ2)
        {
            XElement el = new XElement(pfr + "ЗЛ");
            // ФИО is always added, even when every name part is null or empty and it ends up with
            // no children.
            XElement fio = new XElement(УТ2 + "ФИО");
            if (!string.IsNullOrEmpty(staff.LastName))
            {
                fio.Add(new XElement(УТ2 + "Фамилия", staff.LastName.Trim()));
            }
            if (!string.IsNullOrEmpty(staff.FirstName))
            {
                fio.Add(new XElement(УТ2 + "Имя", staff.FirstName.Trim()));
            }
            if (!string.IsNullOrEmpty(staff.MiddleName))
            {
                fio.Add(new XElement(УТ2 + "Отчество", staff.MiddleName.Trim()));
            }
            string ins = staff.InsuranceNumber;
            // A null ControlNumber is passed as a null short?, and otherwise it is narrowed to
            // short before ParseSNILS formats the number.
            string snls = Utils.ParseSNILS(ins, staff.ControlNumber == null ? (short?)null : (short)staff.ControlNumber);
            el.Add(new XElement(УТ2 + "СНИЛС", snls));
            if (!string.IsNullOrEmpty(staff.INN))
            {
                el.Add(new XElement(pfr + "ИНН", staff.INN));
            }
            el.Add(fio);
            if (staff.DateBirth != null)
            {
                // Dates are written in ISO form, for example 1985-03-07.
                el.Add(new XElement(УТ2 + "ДатаРождения", staff.DateBirth.Value.ToString("yyyy-MM-dd")));
            }
            // DictionaryStatusZL and Countries must be loaded, because their Code is read without
            // a null check.
            el.Add(new XElement(pfr + "СтатусЗЛ", staff.DictionaryStatusZL.Code));
            el.Add(new XElement(pfr + "Гражданство", staff.Countries.Code));
            return el;
        }

        /// <summary>
        /// Builds the СЗВ-СТАЖ element from the period and type, with an optional КоррОтмПериод. It
        /// adds one СтажевыйПериод per main row, sorted by Number. Each period holds one
        /// ЛьготныйСтаж per preferential-service row.
        /// </summary>
        private XElement getStajElement(FormsSZV_STAJ_2023 staj, XNamespace pfr, XNamespace УТ2, XNamespace ЕФС, XNamespace ВС2)
        {
            XElement el = new XElement(pfr + "СЗВ-СТАЖ",
                new XElement(pfr + "ОтчетныйПериод", staj.Year),
                new XElement(pfr + "Тип", staj.Code)
                );
            if (staj.YearKor != null)
            {
                el.Add(new XElement(pfr + "КоррОтмПериод", staj.YearKor));
            }

            foreach (FormsSZV_STAJ_2023_StajOsn fssso in staj.FormsSZV_STAJ_2023_StajOsn.OrderBy(x => x.Number))
            {
                XElement pd = new XElement(pfr + "СтажевыйПериод", 
                    new XElement(pfr + "Период",
                        new XElement(УТ2 + "С", fssso.DateBegin.ToString("yyyy-MM-dd")),
                        new XElement(УТ2 + "По", fssso.DateEnd.ToString("yyyy-MM-dd"))
                        )
                    );

                foreach (FormsSZV_STAJ_2023_StajLgot fssl in fssso.FormsSZV_STAJ_2023_StajLgot)
                {
                    XElement child = new XElement(pfr + "ЛьготныйСтаж");

                    // The ТУ block appears only when a territorial condition is set. The
                    // coefficient is written whenever it is present, but the rate share only when
                    // it is above zero.
                    if (fssl.TerrUslID != null)
                    {
                        XElement tus = new XElement(ЕФС + "ТУ",
                            new XElement(ЕФС + "Основание", fssl.TerrUsl.Code)
                            );

                        if (fssl.TerrUslKoef != null)
                        {
                            tus.Add(new XElement(ЕФС + "Коэффициент", Utils.decToStr(fssl.TerrUslKoef.Value)));
                        }

                        if (fssl.TerrUslStavka != null && fssl.TerrUslStavka > 0)
                        {
                            tus.Add(new XElement(ЕФС + "ДоляСтавки", Utils.decToStr(fssl.TerrUslStavka.Value)));
                        }

                        child.Add(tus);
                    }

                    // The ИС block is built when a basis is set or either parameter is positive.
                    if (fssl.IschislStrahStajOsnID != null || (fssl.Osn1Param != null && fssl.Osn1Param > 0) || (fssl.Osn2Param != null && fssl.Osn2Param > 0))
                    {
                        XElement iss = new XElement(ЕФС + "ИС");
                        if (fssl.IschislStrahStajOsnID != null)
                        {
                            iss.Add(new XElement(ЕФС + "Основание", fssl.IschislStrahStajOsn.Code));
                        }
                        // The id check comes first so that the navigation property is read only
                        // when a basis exists. For ВОДОЛАЗ the two parameters are hours and
                        // minutes, and for any other basis they are calendar months and days. For
                        // example, Osn1Param 3 with Osn2Param 0 gives ВыработкаКалендарная
                        // containing only ВсеМесяцы 3.
                        if (fssl.IschislStrahStajOsnID != null && fssl.IschislStrahStajOsn.Code == "ВОДОЛАЗ")
                        {
                            XElement vrc = new XElement(ВС2 + "ВыработкаВчасах");
                            if (fssl.Osn1Param != null && fssl.Osn1Param > 0) { vrc.Add(new XElement(ВС2 + "Часы", fssl.Osn1Param)); }
                            if (fssl.Osn2Param != null && fssl.Osn2Param > 0) { vrc.Add(new XElement(ВС2 + "Минуты", fssl.Osn2Param)); }
                            iss.Add(vrc);
                        }
                        else if ((fssl.Osn1Param != null && fssl.Osn1Param > 0) || (fssl.Osn2Param != null && fssl.Osn2Param > 0))
                        {
                            XElement vrk = new XElement(ВС2 + "ВыработкаКалендарная");
                            if (fssl.Osn1Param != null && fssl.Osn1Param > 0) { vrk.Add(new XElement(ВС2 + "ВсеМесяцы", fssl.Osn1Param)); }
                            if (fssl.Osn2Param != null && fssl.Osn2Param > 0) { vrk.Add(new XElement(ВС2 + "ВсеДни", fssl.Osn2Param)); }
                            iss.Add(vrk);
                        }
                        child.Add(iss);
                    }

                    if (fssl.IschislStrahStajDopID != null)
                    {
                        child.Add(new XElement(ЕФС + "ДопСведенияИС", fssl.IschislStrahStajDop.Code));
                    }

                    if (fssl.OsobUslTrudaID != null)
                    {
                        XElement oss = new XElement(ЕФС + "ОУТ",
                            new XElement(ЕФС + "Код", fssl.OsobUslTruda.Code)
                            );
                        if (fssl.KodVred_OsnID != null)
                        {
                            // Written when KodVred_OsnID is set, but the value comes from
                            // KodVred_2 and is lowercased.
                            oss.Add(new XElement(ЕФС + "ПозицияСписка", fssl.KodVred_2.Code.ToLower()));
                        }
                        child.Add(oss);
                    }

                    // The ВЛ block is built when a basis is set or any of the two parameters or
                    // the rate is positive.
                    if (fssl.UslDosrNaznID != null || (fssl.UslDosrNazn1Param != null && fssl.UslDosrNazn1Param > 0) || (fssl.UslDosrNazn2Param != null && fssl.UslDosrNazn2Param > 0) || (fssl.UslDosrNaznStavka != null && fssl.UslDosrNaznStavka > 0))
                    {
                        XElement vl = new XElement(ЕФС + "ВЛ");
                        if (fssl.UslDosrNaznID != null)
                        {
                            vl.Add(new XElement(ЕФС + "Основание", fssl.UslDosrNazn.Code));
                        }
                        if ((fssl.UslDosrNazn1Param != null && fssl.UslDosrNazn1Param > 0) || (fssl.UslDosrNazn2Param != null && fssl.UslDosrNazn2Param > 0))
                        {
                            // For code 27-15 the parameters are written as calendar months and
                            // days, and for every other code or no code as hours and minutes.
                            if (fssl.UslDosrNaznID != null && fssl.UslDosrNazn.Code == "27-15")
                            {
                                XElement vrk = new XElement(ВС2 + "ВыработкаКалендарная");
                                if (fssl.UslDosrNazn1Param != null && fssl.UslDosrNazn1Param > 0) { vrk.Add(new XElement(ВС2 + "ВсеМесяцы", fssl.UslDosrNazn1Param)); }
                                if (fssl.UslDosrNazn2Param != null && fssl.UslDosrNazn2Param > 0) { vrk.Add(new XElement(ВС2 + "ВсеДни", fssl.UslDosrNazn2Param)); }
                                vl.Add(vrk);
                            }
                            else
                            {
                                XElement vrc = new XElement(ВС2 + "ВыработкаВчасах");
                                if (fssl.UslDosrNazn1Param != null && fssl.UslDosrNazn1Param > 0) { vrc.Add(new XElement(ВС2 + "Часы", fssl.UslDosrNazn1Param)); }
                                // For these four codes Минуты is written as 0 whatever
                                // UslDosrNazn2Param holds. The ?. operator handles a missing
                                // basis.
                                if (new List<string>() { "РЕАКТИВН", "НОРМСП", "27-ПД", "27-ПДРК" }.Contains(fssl.UslDosrNazn?.Code)) { vrc.Add(new XElement(ВС2 + "Минуты", 0)); }
                                else { if (fssl.UslDosrNazn2Param != null && fssl.UslDosrNazn2Param > 0) { vrc.Add(new XElement(ВС2 + "Минуты", fssl.UslDosrNazn2Param)); } }
                                vl.Add(vrc);
                            }
                        }

                        // For these six codes ДоляСтавки is always written, and it is empty when
                        // the rate is null. For example, 27-СМ with a null rate gives an empty
                        // element. For other codes it is written only when the rate is positive.
                        List<string> codes = new List<string>() { "27-СМ", "27-ГД", "27-СМХР", "27-ГДХР", "27-ПД", "27-ПДРК" };
                        if (fssl.UslDosrNaznID != null && codes.Contains(fssl.UslDosrNazn.Code))
                        {
                            vl.Add(new XElement(ЕФС + "ДоляСтавки", fssl.UslDosrNaznStavka == null ? "" : Utils.decToStr(fssl.UslDosrNaznStavka.Value)));
                        }
                        else
                        {
                            if (fssl.UslDosrNaznStavka != null && fssl.UslDosrNaznStavka > 0)
                            {
                                vl.Add(new XElement(ЕФС + "ДоляСтавки", Utils.decToStr(fssl.UslDosrNaznStavka.Value)));
                            }
                        }

                        child.Add(vl);
                    }

                    if (fssl.SpecOcenkaUslTrudaID != null || !string.IsNullOrEmpty(fssl.WorkplaceNumber))
                    {
                        // Номер is added before Код when both are present.
                        XElement sout = new XElement(ЕФС + "СОУТ");
                        if (!string.IsNullOrEmpty(fssl.WorkplaceNumber))
                        {
                            sout.Add(new XElement(ЕФС + "Номер", fssl.WorkplaceNumber));
                        }
                        if (fssl.SpecOcenkaUslTrudaID != null)
                        {
                            sout.Add(new XElement(ЕФС + "Код", fssl.SpecOcenkaUslTruda.Code));
                        }
                        child.Add(sout);
                    }

                    // Each row adds a ЛьготныйСтаж element, so a row with nothing filled in gives
                    // an empty one.
                    pd.Add(child);
                }

                el.Add(pd);
            }

            return el;                   
        }
    }
}
