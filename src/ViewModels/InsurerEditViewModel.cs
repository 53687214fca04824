/*
 * Backs an Avalonia form that adds or edits one insurer record, which is either an organization or
 * an individual entrepreneur, stored through the pu6Entities Entity Framework context. The
 * constructor reads FormsOptions.Action. For "edit" it loads the row named by
 * FormsOptions.FormsInsID into insData and copies it into the bound properties, and
 * ShowControls_Click switches every visibility flag and caption between the two layouts. Picking
 * an organization type or entrepreneur category opens a dictionary dialog whose callbacks write
 * straight into insData. Saving runs validation, then GetData copies the form back into insData,
 * and saveBtn_Click updates the settings folders before adding or overwriting the database row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    /// <summary>
    /// Holds one insData entity and one database context for its lifetime. Data moves between the
    /// entity and the bound properties only in InsertData (entity to form) and GetData (form to
    /// entity). The type-picker callbacks are the exception: they set insData fields directly and
    /// bypass the form copy.
    /// </summary>
    public class InsurerEditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// Set to true at the start of each save attempt and to false once an add or edit is
        /// written and the follow-up insurer window has been requested.
        /// </summary>
        bool cleanData = true;
        /// <summary>
        /// Mode string compared with "edit" and "add". The constructor and saveBtn_Click both
        /// refill it from FormsOptions.Action, so a value assigned from outside is overwritten when
        /// saving.
        /// </summary>
        public string action = "";
        /// <summary>
        /// Collects one line per empty required field during validation. saveBtn_Click shows it and
        /// then clears it; without that reset, the messages of earlier failed attempts would be
        /// shown again.
        /// </summary>
        public string msgError = "";
        /// <summary>
        /// Entity the form reads from and writes to. In edit mode InsertData replaces it with the
        /// loaded row. The type-picker callbacks set its OrgTypeID, DictionaryOrgType and
        /// CategoryIP directly, and GetData does not overwrite those.
        /// </summary>
        public Models.Insurer insData = new Insurer();
        Models.MethodsNonStatic methodsNonStatic = new Models.MethodsNonStatic();
        /// <summary>
        /// Context used by InsertData, the type pickers and the add path of saveBtn_Click; the edit
        /// path replaces it with a fresh instance before loading the row it overwrites.
        /// </summary>
        pu6Entities db = new pu6Entities();
        PU.Services.Logging log = new PU.Services.Logging();
        /// <summary>
        /// Cleared by GetData when a length check fails or copying throws. saveBtn_Click sets it to
        /// true right before calling GetData and writes nothing to the database when it ends false.
        /// </summary>
        public bool NoProblem = true;
        /// <summary>
        /// Tracks the layout shown: false for the organization layout, true for the entrepreneur
        /// one. ShowControls_Click flips it, so code that wants a given layout sets the opposite
        /// value first and then calls the toggle (see InsertData).
        /// </summary>
        public bool IP { get; set; } = false;
        /// <summary>
        /// Row ID used in edit mode; stays 0 until the constructor copies FormsOptions.FormsInsID.
        /// </summary>
        public long InsID { get; set; } = 0;

        /// <summary>
        /// CheckBool runs first to give the organization layout, then the commands are created,
        /// then the mode is read. Because action is still the empty string from its initializer at
        /// this point, it is always taken from FormsOptions.Action here. Any mode other than "edit"
        /// starts with a blank Insurer. Exceptions are only logged, so the window can still open
        /// with fields partly filled.
        /// </summary>
        public InsurerEditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                CheckBool();
                // The commands are created before any loading, so a failure in InsertData still
                // leaves the buttons bound.
                ShowControls = ReactiveCommand.Create(ShowControls_Click);
                SaveBtn = ReactiveCommand.Create(saveBtn_Click);
                typeBtn = ReactiveCommand.Create(typeBtn_Click);
                if (action == "")
                {
                    action = FormsOptions.Action;
                }
                if (action == "edit")
                {
                    InsID = FormsOptions.FormsInsID;
                    // InsertData reads InsID, so the ID has to be assigned before this call.
                    InsertData();
                }
                else
                {
                    insData = new Insurer();
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        public ReactiveCommand<Unit, Unit> ShowControls { get; }
        /// <summary>
        /// Set by the owning view; saveBtn_Click calls Invoke on it after each successful add or
        /// edit, so it must be assigned before a save can succeed.
        /// </summary>
        public Action CloseAction { get; set; }
        public ReactiveCommand<Unit, Unit> typeBtn { get; }
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }


        #region Повторный вход, если была инфа в транспорте
        /// <summary>
        /// Callback for the entrepreneur category dialog. It looks up DictionaryCategoryIP by the
        /// ID left in Transport.ID. When a row exists, its Code goes into insData.CategoryIP and
        /// into the visible field. With no match, for example ID 0, nothing changes. GetData never
        /// writes CategoryIP, so this callback is the only place in this class where the category
        /// changes after loading.
        /// </summary>
        public void ipclosed()
        {
            long ids = Transport.ID;
            var categoryIP = db.DictionaryCategoryIP.Where(x => x.ID == ids).FirstOrDefault();// Код категории страхователя
            if (categoryIP != null)
            {
                insData.CategoryIP = categoryIP.Code;
                TextOrgType = categoryIP.Code;
            }
        }

        /// <summary>
        /// Callback for the organization type dialog; it does nothing when Transport.ID is 0.
        /// </summary>
        public void noipclosed()
        {
            if (Transport.ID != 0)
            {
                long ids = Transport.ID;
                var orgTypeData = db.DictionaryOrgType.Where(x => x.ID == ids).FirstOrDefault(); //Тип организации
                // The picked row's Code is resolved back to the first DictionaryOrgType row with
                // that Code. If two rows share a code, the stored type is that first row, which
                // may differ from the row picked. First throws when no row matches.
                insData.DictionaryOrgType = db.DictionaryOrgType.Where(x => x.Code == orgTypeData.Code).First(); // Вид организации по классификации СФР
                // OrgTypeID is set here and not in GetData, so the value chosen here is what gets
                // saved. The label uses the same "Code - Name" format as InsertData.
                insData.OrgTypeID = insData.DictionaryOrgType.ID;
                TextOrgType = insData.DictionaryOrgType.Code + " - " + insData.DictionaryOrgType.Name;
            }
        }
        #endregion

        #region кнопка выбора ТИПА организации
        /// <summary>
        /// Opens the dictionary picker for the table that matches the current layout and passes the
        /// callback that copies the choice into insData. When IP is true, the entrepreneur category
        /// table is used; otherwise the organization type table is used.
        /// </summary>
        private void typeBtn_Click()
        {
            try
            {
                if (IP)
                {
                    _dialogService.ShowDialog_Diction2(_mainWindow, ipclosed, "DictionaryCategoryIP");
                }
                else if (!IP)
                {
                    _dialogService.ShowDialog_Diction2(_mainWindow, noipclosed, "DictionaryOrgType");
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        #endregion

        #region Поля, что обязательно к заполнению
        /// <summary>
        /// Returns false when any required field for the current TypeInsurer is null or empty, and
        /// appends one message per missing field to msgError. RegNum is required in every case. The
        /// exact string "Организация" also requires the full name, short name and organization INN;
        /// every other TypeInsurer value requires the entrepreneur INN, first name and last name.
        /// Only emptiness is checked here; length checks happen in GetData. Example: an
        /// organization with RegNum and INN filled but both names empty returns false and adds two
        /// lines.
        /// </summary>
        private bool validation()
        {
            bool result = true;
            if (string.IsNullOrEmpty(TextRegNum))
            {
                msgError += "Поле 'Рег.номер ЕЦП в СФР' обязательно к заполнению!\n";
                result = false;
            }
            if (TypeInsurer == "Организация")
            {
                if (string.IsNullOrEmpty(TextName))
                {
                    msgError += "Поле 'Наименование' обязательно к заполнению!\n";
                    result = false;
                }
                if (string.IsNullOrEmpty(TextNameShort))
                {
                    msgError += "Поле 'Наименование краткое' обязательно к заполнению!\n";
                    result = false;
                }
                if (string.IsNullOrEmpty(TextINN_UR))
                {
                    msgError += "Поле 'ИНН' обязательно к заполнению!\n";
                    result = false;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(TextINN_IP))
                {
                    msgError += "Поле 'ИНН' обязательно к заполнению!\n";
                    result = false;
                }
                if (string.IsNullOrEmpty(TextFirstName))
                {
                    msgError += "Поле 'Имя' обязательно к заполнению!\n";
                    result = false;
                }
                if (string.IsNullOrEmpty(TextLastname))
                {
                    msgError += "Поле 'Фамилия' обязательно к заполнению!\n";
                    result = false;
                }
            }
            return result;
        }
        #endregion

        #region Данные для выбора склонения типа страхователя
        /// <summary>
        /// Sets the organization layout flags and captions, the same values as the else branch of
        /// ShowControls_Click. It leaves TextOrgTypeText, TypeInsurer and IP at their current
        /// values, which start as the organization ones.
        /// </summary>
        public void CheckBool()
        {
            #region Для определения организации
            isKODTOSP = true;
            isKODTOSPTEXT = true;
            isOID = true;
            isOIDTEXT = true;
            OrgType = true;
            OrgTypeTEXT = true;
            NameLastname = "Наименование";
            isTextName = true;
            isTextLastname = false;
            isTextNameShort = true;
            isTextFirstName = false;
            isTextINN_UR = true;
            isTextINN_IP = false;
            isTexEGRUL = true;
            isTexEGRIP = false;
            NameKrat = "Наимен. краткое";
            SurName = false;
            SurNameTEXT = false;
            Birth = false;
            BirthTEXT = false;
            StraxNum = false;
            StraxNumTEXT = false;
            KPP = true;
            KPPTEXT = true;
            KODURGL = "ЕГРЮЛ(ОГРН)";
            OKFS = true;
            OKFSTEXT = true;
            OKOGU = true;
            OKOGUTEXT = true;
            #endregion
        }

        /// <summary>
        /// Toggles the form between the two layouts based on IP before the call, then flips IP. IP
        /// false switches to the entrepreneur layout and sets the entrepreneur TypeInsurer string;
        /// IP true switches back to the organization layout. These strings must stay exactly as
        /// written, because validation, GetData and saveBtn_Click compare them literally. Field
        /// values are not cleared, so text typed in one layout is still held after switching back.
        /// </summary>
        public void ShowControls_Click()
        {

            if (IP == false)
            {
                TypeInsurer = "Индивидуальный предприниматель";
                #region Для определения индивидуального предпринимателя
                isKODTOSP = false;
                isKODTOSPTEXT = false;
                isOID = false;
                isOIDTEXT = false;
                OrgType = false;
                OrgTypeTEXT = false;
                NameLastname = "Фамилия";
                NameKrat = "Имя";
                SurName = true;
                SurNameTEXT = true;
                Birth = true;
                BirthTEXT = true;
                StraxNum = true;
                StraxNumTEXT = true;
                KPP = false;
                KPPTEXT = false;
                KODURGL = "ЕГРИП(ОГРНИП)";
                OKFS = false;
                OKFSTEXT = false;
                OKOGU = false;
                OKOGUTEXT = false;
                TextOrgTypeText = "Код категории страхователя";
                isTextName = false;
                isTextLastname = true;
                isTextNameShort = false;
                isTextFirstName = true;
                isTextINN_UR = false;
                isTextINN_IP = true;
                isTexEGRUL = false;
                isTexEGRIP = true;
                IP = true;
                #endregion
            }
            else
            {
                TypeInsurer = "Организация";
                #region Для определения организации
                isKODTOSP = true;
                isKODTOSPTEXT = true;
                isOID = true;
                isOIDTEXT = true;
                OrgType = true;
                OrgTypeTEXT = true;
                NameLastname = "Наименование";
                NameKrat = "Наимен. краткое";
                SurName = false;
                SurNameTEXT = false;
                Birth = false;
                BirthTEXT = false;
                StraxNum = false;
                StraxNumTEXT = false;
                KPP = true;
                KPPTEXT = true;
                KODURGL = "ЕГРЮЛ(ОГРН)";
                OKFS = true;
                OKFSTEXT = true;
                OKOGU = true;
                OKOGUTEXT = true;
                TextOrgTypeText = "Тип организации";
                isTextName = true;
                isTextLastname = false;
                isTextNameShort = true;
                isTextFirstName = false;
                isTextINN_UR = true;
                isTextINN_IP = false;
                isTexEGRUL = true;
                isTexEGRIP = false;
                IP = false;
                #endregion
            }
        }
        #endregion

        #region данные о руководителе
        /// <summary>
        /// Every text property below follows the same pattern: store the value and raise
        /// PropertyChanged, with no trimming or checks. The matching insData fields are filled in
        /// InsertData and written back in GetData.
        /// </summary>
        private string _BossDolgn_ = "";
        public string BossDolgn_
        {
            get { return _BossDolgn_; }
            set
            {
                _BossDolgn_ = value;
                OnPropertyChanged(nameof(BossDolgn_));
            }
        }

        private string _BossFIO_ = "";
        public string BossFIO_
        {
            get { return _BossFIO_; }
            set
            {
                _BossFIO_ = value;
                OnPropertyChanged(nameof(BossFIO_));
            }
        }
        #endregion

        #region Данные о лице, ответственном за внесением данных в форму
        private string _BossDolgnDop_ = "";
        public string BossDolgnDop_
        {
            get { return _BossDolgnDop_; }
            set
            {
                _BossDolgnDop_ = value;
                OnPropertyChanged(nameof(BossDolgnDop_));
            }
        }

        private string _BossFIODop_ = "";
        public string BossFIODop_
        {
            get { return _BossFIODop_; }
            set
            {
                _BossFIODop_ = value;
                OnPropertyChanged(nameof(BossFIODop_));
            }
        }
        #endregion

        #region Данные о бухгалтере
        private string _BuchgFIO_ = "";
        public string BuchgFIO_
        {
            get { return _BuchgFIO_; }
            set
            {
                _BuchgFIO_ = value;
                OnPropertyChanged(nameof(BuchgFIO_));
            }
        }
        #endregion

        #region Данные об исполнителе
        private string _PerformerDolgn_ = "";
        public string PerformerDolgn_
        {
            get { return _PerformerDolgn_; }
            set
            {
                _PerformerDolgn_ = value;
                OnPropertyChanged(nameof(PerformerDolgn_));
            }
        }

        private string _PerformerFIO_ = "";
        public string PerformerFIO_
        {
            get { return _PerformerFIO_; }
            set
            {
                _PerformerFIO_ = value;
                OnPropertyChanged(nameof(PerformerFIO_));
            }
        }
        #endregion

        #region Данные из полей
        private string _TextRegNum = "";
        public string TextRegNum
        {
            get { return _TextRegNum; }
            set
            {
                _TextRegNum = value;
                OnPropertyChanged(nameof(TextRegNum));
            }
        }
        private string _TextOTSP = "";
        public string TextOTSP
        {
            get { return _TextOTSP; }
            set
            {
                _TextOTSP = value;
                OnPropertyChanged(nameof(TextOTSP));
            }
        }
        private string _TextOID = "";
        public string TextOID
        {
            get { return _TextOID; }
            set
            {
                _TextOID = value;
                OnPropertyChanged(nameof(TextOID));
            }
        }
        private string _TextOrgType = "";
        public string TextOrgType
        {
            get { return _TextOrgType; }
            set
            {
                _TextOrgType = value;
                OnPropertyChanged(nameof(TextOrgType));
            }
        }
        private string _TextLastname = "";
        public string TextLastname
        {
            get { return _TextLastname; }
            set
            {
                _TextLastname = value;
                OnPropertyChanged(nameof(TextLastname));
            }
        }
        private string _TextName = "";
        public string TextName
        {
            get { return _TextName; }
            set
            {
                _TextName = value;
                OnPropertyChanged(nameof(TextName));
            }
        }
        private string _TextNameShort = "";
        public string TextNameShort
        {
            get { return _TextNameShort; }
            set
            {
                _TextNameShort = value;
                OnPropertyChanged(nameof(TextNameShort));
            }
        }
        private string _TextFirstName = "";
        public string TextFirstName
        {
            get { return _TextFirstName; }
            set
            {
                _TextFirstName = value;
                OnPropertyChanged(nameof(TextFirstName));
            }
        }
        private string _TextSurName = "";
        public string TextSurName
        {
            get { return _TextSurName; }
            set
            {
                _TextSurName = value;
                OnPropertyChanged(nameof(TextSurName));
            }
        }

        /// <summary>
        /// Year of birth as entered, where 0 means none. InsertData maps a null YearBirth to 0.
        /// GetData writes the value back through Convert.ToInt16, so a value outside the Int16
        /// range makes GetData throw and clear NoProblem.
        /// </summary>
        private int _ValueBirth = 0;
        public int ValueBirth
        {
            get { return _ValueBirth; }
            set
            {
                _ValueBirth = value;
                OnPropertyChanged(nameof(ValueBirth));
            }
        }


        private string _TextStraxNum = "";
        public string TextStraxNum
        {
            get { return _TextStraxNum; }
            set
            {
                _TextStraxNum = value;
                OnPropertyChanged(nameof(TextStraxNum));
            }
        }
        private string _TextINN_IP = "";
        public string TextINN_IP
        {
            get { return _TextINN_IP; }
            set
            {
                _TextINN_IP = value;
                OnPropertyChanged(nameof(TextINN_IP));
            }
        }
        private string _TextINN_UR = "";
        public string TextINN_UR
        {
            get { return _TextINN_UR; }
            set
            {
                _TextINN_UR = value;
                OnPropertyChanged(nameof(TextINN_UR));
            }
        }
        private string _TextKPP = "";
        public string TextKPP
        {
            get { return _TextKPP; }
            set
            {
                _TextKPP = value;
                OnPropertyChanged(nameof(TextKPP));
            }
        }
        private string _TexEGRUL = "";
        public string TexEGRUL
        {
            get { return _TexEGRUL; }
            set
            {
                _TexEGRUL = value;
                OnPropertyChanged(nameof(TexEGRUL));
            }
        }
        private string _TexEGRIP = "";
        public string TexEGRIP
        {
            get { return _TexEGRIP; }
            set
            {
                _TexEGRIP = value;
                OnPropertyChanged(nameof(TexEGRIP));
            }
        }
        /// <summary>
        /// Holds insData.OKTMO in both InsertData and GetData.
        /// </summary>
        private string _TextOKATO = "";
        public string TextOKATO
        {
            get { return _TextOKATO; }
            set
            {
                _TextOKATO = value;
                OnPropertyChanged(nameof(TextOKATO));
            }
        }
        /// <summary>
        /// Holds insData.OKWED in both InsertData and GetData.
        /// </summary>
        private string _TextOKVED = "";
        public string TextOKVED
        {
            get { return _TextOKVED; }
            set
            {
                _TextOKVED = value;
                OnPropertyChanged(nameof(TextOKVED));
            }
        }
        private string _TextOKPO = "";
        public string TextOKPO
        {
            get { return _TextOKPO; }
            set
            {
                _TextOKPO = value;
                OnPropertyChanged(nameof(TextOKPO));
            }
        }
        /// <summary>
        /// Selected index of the OKFS choice, kept in step with OKFSNAME: indexes 0, 1 and 2 map to
        /// "12", "13" and "14". The initial -1 means nothing is selected, and any other index
        /// leaves OKFSNAME unchanged.
        /// </summary>
        private int _OKFSID = -1;
        public int OKFSID
        {
            get { return _OKFSID; }
            set
            {
                _OKFSID = value;
                OnPropertyChanged(nameof(OKFSID));
                // Assigning OKFSNAME here calls back into this setter through the OKFSNAME setter.
                // The recursion stops because OKFSNAME ignores a value equal to its current one.
                // Example: OKFSID = 1 sets OKFSNAME to "13", which sets OKFSID = 1 again, and that
                // second OKFSNAME assignment is skipped.
                if (OKFSID == 0)
                {
                    OKFSNAME = bNewRoot12;
                }
                if (OKFSID == 1)
                {
                    OKFSNAME = bNewRoot13;
                }
                if (OKFSID == 2)
                {
                    OKFSNAME = bNewRoot14;
                }
            }
        }
        private string _OKFSNAME;
        const string bNewRoot12 = "12";
        const string bNewRoot13 = "13";
        const string bNewRoot14 = "14";
        /// <summary>
        /// Code written to insData.OKFS for organizations. The inequality check below is what ends
        /// the mutual updates with OKFSID. A code other than the three constants is stored but
        /// leaves OKFSID at its old index.
        /// </summary>
        public string OKFSNAME
        {
            get => _OKFSNAME;
            set
            {
                if (_OKFSNAME != value)
                {
                    _OKFSNAME = value;

                    if (_OKFSNAME == bNewRoot12)
                        OKFSID = 0;
                    else
                    if (_OKFSNAME == bNewRoot13)
                        OKFSID = 1;
                    else
                    if (_OKFSNAME == bNewRoot14)
                        OKFSID = 2;

                    OnPropertyChanged(nameof(OKFSNAME));
                }
            }
        }
        private string _TextOKOGU = "";
        public string TextOKOGU
        {
            get { return _TextOKOGU; }
            set
            {
                _TextOKOGU = value;
                OnPropertyChanged(nameof(TextOKOGU));
            }
        }
        private string _TextPravoForma = "";
        public string TextPravoForma
        {
            get { return _TextPravoForma; }
            set
            {
                _TextPravoForma = value;
                OnPropertyChanged(nameof(TextPravoForma));
            }
        }
        private string _TextPhone = "";
        public string TextPhone
        {
            get { return _TextPhone; }
            set
            {
                _TextPhone = value;
                OnPropertyChanged(nameof(TextPhone));
            }
        }
        private string _TextEmail = "";
        public string TextEmail
        {
            get { return _TextEmail; }
            set
            {
                _TextEmail = value;
                OnPropertyChanged(nameof(TextEmail));
            }
        }
        public string CodeCategIns
        {
            get { return _CodeCategIns; }
            set
            {
                _CodeCategIns = value;
                OnPropertyChanged(nameof(CodeCategIns));
            }
        }
        private string _CodeCategIns;

        /// <summary>
        /// Second registration number field. Which of TextRegNum and this one goes to
        /// insData.RegNum depends on useOLD (see InsertData and GetData).
        /// </summary>
        public string TextRegNumOld
        {
            get { return _TextRegNumOld; }
            set
            {
                _TextRegNumOld = value;
                OnPropertyChanged(nameof(TextRegNumOld));
            }
        }
        private string _TextRegNumOld;

        private string _TextOrgTypeText = "Тип организации";
        public string TextOrgTypeText
        {
            get { return _TextOrgTypeText; }
            set
            {
                _TextOrgTypeText = value;
                OnPropertyChanged(nameof(TextOrgTypeText));
            }
        }

        /// <summary>
        /// Check1 to Check4 mirror the print flags BossPrint, BossDopPrint, BuchgPrint and
        /// PerformerPrint, in that order. A null flag in the database loads as false, and GetData
        /// always writes a non-null value back.
        /// </summary>
        private bool _Check1 = true;
        public bool Check1
        {
            get { return _Check1; }
            set
            {
                _Check1 = value;
                OnPropertyChanged(nameof(Check1));
            }
        }

        private bool _Check2 = true;
        public bool Check2
        {
            get { return _Check2; }
            set
            {
                _Check2 = value;
                OnPropertyChanged(nameof(Check2));
            }
        }
        private bool _Check3 = true;
        public bool Check3
        {
            get { return _Check3; }
            set
            {
                _Check3 = value;
                OnPropertyChanged(nameof(Check3));
            }
        }

        /// <summary>
        /// True when the stored RegNum is the 12-character number. It decides which text field
        /// GetData writes to RegNum and which to RegNumOld.
        /// </summary>
        private bool _useOLD;
        public bool useOLD
        {
            get { return _useOLD; }
            set
            {
                _useOLD = value;
                OnPropertyChanged(nameof(useOLD));
            }
        }
        private bool _Check4 = true;
        public bool Check4
        {
            get { return _Check4; }
            set
            {
                _Check4 = value;
                OnPropertyChanged(nameof(Check4));
            }
        }

        /// <summary>
        /// Compared literally in validation, GetData and saveBtn_Click. ShowControls_Click sets one
        /// of the two exact strings these comparisons expect.
        /// </summary>
        private string _TypeInsurer = "Организация";
        public string TypeInsurer
        {
            get { return _TypeInsurer; }
            set
            {
                _TypeInsurer = value;
                OnPropertyChanged(nameof(TypeInsurer));
            }
        }
        private bool _isCodeCategInsTEXT;
        public bool isCodeCategInsTEXT
        {
            get { return _isCodeCategInsTEXT; }
            set
            {
                _isCodeCategInsTEXT = value;
                OnPropertyChanged(nameof(isCodeCategInsTEXT));
            }
        }
        private bool _isCodeCategIns;
        public bool isCodeCategIns
        {
            get { return _isCodeCategIns; }
            set
            {
                _isCodeCategIns = value;
                OnPropertyChanged(nameof(isCodeCategIns));
            }
        }
        private bool _isTypeBtn;
        public bool isTypeBtn
        {
            get { return _isTypeBtn; }
            set
            {
                _isTypeBtn = value;
                OnPropertyChanged(nameof(isTypeBtn));
            }
        }

        /// <summary>
        /// The isText*, isTex* and other bool properties from here on are visibility flags for the
        /// view, set together in CheckBool and ShowControls_Click.
        /// </summary>
        private bool _isTextName;
        public bool isTextName
        {
            get { return _isTextName; }
            set
            {
                _isTextName = value;
                OnPropertyChanged(nameof(isTextName));
            }
        }

        private bool _isTextLastname;
        public bool isTextLastname
        {
            get { return _isTextLastname; }
            set
            {
                _isTextLastname = value;
                OnPropertyChanged(nameof(isTextLastname));
            }
        }
        private bool _isTextNameShort;
        public bool isTextNameShort
        {
            get { return _isTextNameShort; }
            set
            {
                _isTextNameShort = value;
                OnPropertyChanged(nameof(isTextNameShort));
            }
        }

        private bool _isTextFirstName;
        public bool isTextFirstName
        {
            get { return _isTextFirstName; }
            set
            {
                _isTextFirstName = value;
                OnPropertyChanged(nameof(isTextFirstName));
            }
        }
        private bool _isTextINN_UR;
        public bool isTextINN_UR
        {
            get { return _isTextINN_UR; }
            set
            {
                _isTextINN_UR = value;
                OnPropertyChanged(nameof(isTextINN_UR));
            }
        }

        private bool _isTextINN_IP;
        public bool isTextINN_IP
        {
            get { return _isTextINN_IP; }
            set
            {
                _isTextINN_IP = value;
                OnPropertyChanged(nameof(isTextINN_IP));
            }
        }
        private bool _isTexEGRUL;
        public bool isTexEGRUL
        {
            get { return _isTexEGRUL; }
            set
            {
                _isTexEGRUL = value;
                OnPropertyChanged(nameof(isTexEGRUL));
            }
        }
        private bool _isTexEGRIP;
        public bool isTexEGRIP
        {
            get { return _isTexEGRIP; }
            set
            {
                _isTexEGRIP = value;
                OnPropertyChanged(nameof(isTexEGRIP));
            }
        }
        private bool _isKODTOSP;
        public bool isKODTOSP
        {
            get { return _isKODTOSP; }
            set
            {
                _isKODTOSP = value;
                OnPropertyChanged(nameof(isKODTOSP));
            }
        }
        private bool _isKODTOSPTEXT;
        public bool isKODTOSPTEXT
        {
            get { return _isKODTOSPTEXT; }
            set
            {
                _isKODTOSPTEXT = value;
                OnPropertyChanged(nameof(isKODTOSPTEXT));
            }
        }
        private bool _isOID;
        public bool isOID
        {
            get { return _isOID; }
            set
            {
                _isOID = value;
                OnPropertyChanged(nameof(isOID));
            }
        }
        private bool _isOIDTEXT;
        public bool isOIDTEXT
        {
            get { return _isOIDTEXT; }
            set
            {
                _isOIDTEXT = value;
                OnPropertyChanged(nameof(isOIDTEXT));
            }
        }
        private bool _OrgType;
        public bool OrgType
        {
            get { return _OrgType; }
            set
            {
                _OrgType = value;
                OnPropertyChanged(nameof(OrgType));
            }
        }
        private bool _OrgTypeTEXT;
        public bool OrgTypeTEXT
        {
            get { return _OrgTypeTEXT; }
            set
            {
                _OrgTypeTEXT = value;
                OnPropertyChanged(nameof(OrgTypeTEXT));
            }
        }
        /// <summary>
        /// Caption shared by the first name-related field: it reads as the organization name label
        /// in one layout and the last-name label in the other.
        /// </summary>
        private string _NameLastname;
        public string NameLastname
        {
            get { return _NameLastname; }
            set
            {
                _NameLastname = value;
                OnPropertyChanged(nameof(NameLastname));
            }
        }
        private string _NameKrat;
        public string NameKrat
        {
            get { return _NameKrat; }
            set
            {
                _NameKrat = value;
                OnPropertyChanged(nameof(NameKrat));
            }
        }
        private bool _SurName;
        public bool SurName
        {
            get { return _SurName; }
            set
            {
                _SurName = value;
                OnPropertyChanged(nameof(SurName));
            }
        }
        private bool _SurNameTEXT;
        public bool SurNameTEXT
        {
            get { return _SurNameTEXT; }
            set
            {
                _SurNameTEXT = value;
                OnPropertyChanged(nameof(SurNameTEXT));
            }
        }

        private bool _Birth;
        public bool Birth
        {
            get { return _Birth; }
            set
            {
                _Birth = value;
                OnPropertyChanged(nameof(Birth));
            }
        }
        private bool _BirthTEXT;
        public bool BirthTEXT
        {
            get { return _BirthTEXT; }
            set
            {
                _BirthTEXT = value;
                OnPropertyChanged(nameof(BirthTEXT));
            }
        }
        private bool _StraxNum;
        public bool StraxNum
        {
            get { return _StraxNum; }
            set
            {
                _StraxNum = value;
                OnPropertyChanged(nameof(StraxNum));
            }
        }
        private bool _StraxNumTEXT;
        public bool StraxNumTEXT
        {
            get { return _StraxNumTEXT; }
            set
            {
                _StraxNumTEXT = value;
                OnPropertyChanged(nameof(StraxNumTEXT));
            }
        }
        private bool _KPP;
        public bool KPP
        {
            get { return _KPP; }
            set
            {
                _KPP = value;
                OnPropertyChanged(nameof(KPP));
            }
        }
        private bool _KPPTEXT;
        public bool KPPTEXT
        {
            get { return _KPPTEXT; }
            set
            {
                _KPPTEXT = value;
                OnPropertyChanged(nameof(KPPTEXT));
            }
        }
        /// <summary>
        /// Caption for the state register number field, switched between the organization and
        /// entrepreneur register labels.
        /// </summary>
        private string _KODURGL;
        public string KODURGL
        {
            get { return _KODURGL; }
            set
            {
                _KODURGL = value;
                OnPropertyChanged(nameof(KODURGL));
            }
        }
        private bool _OKFS;
        public bool OKFS
        {
            get { return _OKFS; }
            set
            {
                _OKFS = value;
                OnPropertyChanged(nameof(OKFS));
            }
        }
        private bool _OKFSTEXT;
        public bool OKFSTEXT
        {
            get { return _OKFSTEXT; }
            set
            {
                _OKFSTEXT = value;
                OnPropertyChanged(nameof(OKFSTEXT));
            }
        }
        private bool _OKOGU;
        public bool OKOGU
        {
            get { return _OKOGU; }
            set
            {
                _OKOGU = value;
                OnPropertyChanged(nameof(OKOGU));
            }
        }
        private bool _OKOGUTEXT;
        public bool OKOGUTEXT
        {
            get { return _OKOGUTEXT; }
            set
            {
                _OKOGUTEXT = value;
                OnPropertyChanged(nameof(OKOGUTEXT));
            }
        }

        #endregion

        #region заполнение всплывающего окна
        /// <summary>
        /// Loads the row with ID InsID, including its DictionaryOrgType, into insData, copies its
        /// columns into the bound properties, then applies the matching layout. When action is not
        /// "edit", it only starts a fresh Insurer. Any exception, such as a null RegNum reaching
        /// Length, is logged and leaves the remaining properties unloaded.
        /// </summary>
        public void InsertData()
        {
            try
            {
                if (action == "edit")
                {
                    // When no row has InsID, insData and every field keep their values, so the
                    // form stays blank in the organization layout.
                    if (db.Insurer.Any(x => x.ID == InsID))
                    {
                        if (Options.InsurerFolders.Any(x => x.regnum == insData.RegNum))
                        {
                            var data = Options.InsurerFolders.FirstOrDefault(x => x.regnum == insData.RegNum);
                        }

                        // Основные параметры
                        insData = db.Insurer.Include(x => x.DictionaryOrgType).FirstOrDefault(x => x.ID == InsID);
                        // Provisional value. The ShowControls_Click call at the end overwrites
                        // TypeInsurer with one of the two strings the rest of the class compares
                        // against.
                        TypeInsurer = (insData.TypePayer == 0) ? "Организация" : "Индивидуальный предпрениматель";
                        // The length decides which stored number the main field shows. With 10
                        // characters, RegNum goes to TextRegNum and useOLD is false. With 12, the
                        // two numbers are swapped into the fields and useOLD is true, so GetData
                        // puts them back into the same columns. Any other length leaves both
                        // fields and useOLD unchanged.
                        if (insData.RegNum.Length == 10)
                        {
                            TextRegNum = insData.RegNum;
                            TextRegNumOld = insData.RegNumOld;
                            useOLD = false;
                        }
                        else if (insData.RegNum.Length == 12)
                        {
                            TextRegNumOld = insData.RegNum;
                            TextRegNum = insData.RegNumOld;
                            useOLD = true;
                        }

                        // Левая колонка
                        TextOKATO = insData.OKTMO;
                        TextOKPO = insData.OKPO;
                        TextOKVED = insData.OKWED;
                        TextPravoForma = insData.OrgLegalForm;
                        TextPhone = insData.PhoneContact;
                        TextEmail = insData.Mail;

                        BossDolgn_ = insData.BossDolgn;
                        BossFIO_ = insData.BossFIO;
                        // A null print flag loads as unchecked.
                        Check1 = (insData.BossPrint == null) ? false : insData.BossPrint.Value;

                        BossDolgnDop_ = insData.BossDolgnDop;
                        BossFIODop_ = insData.BossFIODop;
                        Check2 = (insData.BossDopPrint == null) ? false : insData.BossDopPrint.Value;

                        BuchgFIO_ = insData.BuchgFIO;
                        Check3 = (insData.BuchgPrint == null) ? false : insData.BuchgPrint.Value;

                        PerformerDolgn_ = insData.PerformerDolgn;
                        PerformerFIO_ = insData.PerformerFIO;
                        Check4 = (insData.PerformerPrint == null) ? false : insData.PerformerPrint.Value;

                        // Правая колонка в зависимости о того, какой тип страхователя
                        // Организация
                        if (insData.TypePayer == 0)
                        {
                            TextName = insData.Name;
                            TextNameShort = insData.NameShort;
                            TextKPP = insData.KPP;
                            TexEGRUL = insData.EGRUL;
                            TextINN_UR = insData.INN;
                            if (insData.DictionaryOrgType != null)
                            {
                                TextOrgType = insData.DictionaryOrgType.Code + " - " + insData.DictionaryOrgType.Name;
                            }
                            else
                            {
                                TextOrgType = "";
                            }
                            TextOTSP = insData.TOSP;
                            TextOID = insData.OID;
                            if (!String.IsNullOrEmpty(insData.OKFS))
                            {
                                OKFSNAME = insData.OKFS;
                            }
                            TextOKOGU = insData.OKOGU;
                            // IP is set to the opposite of the wanted layout because
                            // ShowControls_Click flips it. TypePayer 0 sets IP true here, the
                            // toggle then takes its organization branch and leaves IP false.
                            IP = true;
                        }
                        else // Ип
                        {

                            TextLastname = insData.LastName;
                            TextFirstName = insData.FirstName;
                            TextSurName = insData.MiddleName;
                            TextINN_IP = insData.INN;
                            // For entrepreneurs, TextOrgType shows the bare CategoryIP code, the
                            // same form ipclosed uses.
                            TextOrgType = insData.CategoryIP;
                            // YearBirth is converted through its string form into an int, and null
                            // becomes 0.
                            ValueBirth = (insData.YearBirth == null) ? 0 : Int32.Parse(insData.YearBirth.ToString());
                            TexEGRIP = insData.EGRIP;
                            // GetData later expects this text as digit groups separated by '-',
                            // then a space, then the control number.
                            TextStraxNum = Utils.ParseSNILS(insData.InsuranceNumber, insData.ControlNumber);
                            // Any TypePayer other than 0 sets IP false, so the toggle below
                            // switches to the entrepreneur layout and sets IP true.
                            IP = false;
                        }

                        // Applies the layout and the final TypeInsurer after all fields are
                        // filled.
                        ShowControls_Click();
                    }
                }
                else
                {
                    insData = new Insurer();
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        #endregion

        #region Обработка информации для запись
        /// <summary>
        /// Copies the form into insData. It stops early, with NoProblem = false, when a code length
        /// check fails. An exception is logged, ends the copy where it was thrown and clears
        /// NoProblem.
        /// </summary>
        public void GetData()
        {
            try
            {
                // text collects the registration number without separators; snils_text and
                // snils_text_control collect the entrepreneur's number parts.
                string text = "";
                string snils_text = "";
                byte snils_text_control = 0;
                // Joins the '-'-separated groups of TextRegNum. A group containing '_' makes the
                // whole result empty. Example: "12-34-56" gives "123456", and "12-3_-56" gives "".
                // When called from saveBtn_Click, validation has already ensured the field is not
                // empty.
                foreach (var e1 in TextRegNum.ToString().Split('-'))
                {
                    if (!e1.Contains("_"))
                    {
                        text += e1;
                    }
                    else
                    {
                        text = "";
                        break;
                    }
                }

                // Runs only for entrepreneurs with a non-empty number. The text is split on a
                // space: part [1] must parse as a byte control number, and part [0] is joined like
                // the registration number. Example: "123-456-789 05" gives snils_text "123456789"
                // and control 5. With no space, strSnils[1] throws and the catch clears NoProblem.
                // A control that does not parse leaves the parts as "" and 0.
                if (TypeInsurer == "Индивидуальный предприниматель" && (!String.IsNullOrEmpty(TextStraxNum)))
                {
                    string[] strSnils = TextStraxNum.ToString().Split(' ');
                    if (Byte.TryParse(strSnils[1], out snils_text_control))
                    {
                        foreach (var e in strSnils[0].Split('-'))
                        {
                            if (!e.Contains("_"))
                            {
                                snils_text += e;
                            }
                            else
                            {
                                // A '_' in any group clears both parts, so the number is saved as
                                // empty and ControlNumber keeps its previous value.
                                snils_text = "";
                                snils_text_control = 0;
                                break;
                            }
                        }
                    }
                }
                // The entrepreneur string gives TypePayer 1 and anything else gives 0. The OKFS,
                // OKOGU and InsuranceNumber branches below key off this value.
                insData.TypePayer = (byte)((TypeInsurer == "Индивидуальный предприниматель") ? 1 : 0);
                // Mirrors InsertData. With useOLD, TextRegNumOld (dashes removed) becomes RegNum
                // and the joined TextRegNum becomes RegNumOld; otherwise the roles swap, and a
                // null TextRegNumOld is saved as an empty string.
                if (useOLD)
                {
                    insData.RegNum = TextRegNumOld.Replace("-", "");
                    insData.RegNumOld = text;
                }
                else
                {
                    insData.RegNum = text;
                    insData.RegNumOld = (TextRegNumOld == null) ? "" : TextRegNumOld.Replace("-", "");
                }
                insData.OrgTypeID = insData.OrgTypeID;
                // TOSP stays null when the field is null. It is saved as typed when anything other
                // than '_' remains, and becomes an empty string when the field is empty or only
                // underscores. Example: "___" gives "".
                insData.TOSP = (TextOTSP == null) ? null : (TextOTSP.Replace("_", "").Length > 0) ? TextOTSP : "";
                insData.OID = TextOID;
                // Организация
                if (insData.TypePayer == 0)
                {
                    // Organizations get the OKFS code chosen through OKFSNAME; entrepreneurs get
                    // an empty string.
                    insData.OKFS = OKFSNAME;
                }
                else if (insData.TypePayer == 1)
                {
                    insData.OKFS = "";
                }
                // OKOGU is length-checked only for organizations with a non-empty value, and
                // exactly 7 characters pass. Otherwise a message is shown and GetData returns with
                // NoProblem false, so insData keeps only the fields copied so far.
                if (insData.TypePayer == 0)
                {
                    if (!String.IsNullOrEmpty(TextOKOGU))
                    {
                        if (TextOKOGU.ToCharArray().Length == 7)
                        {
                            insData.OKOGU = TextOKOGU;
                        }
                        else
                        {
                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Поле \"Код по ОКОГУ\" состоит из 7 цифр.", "Ok");
                            NoProblem = false;
                            return;
                        }
                    }
                    else
                    {
                        insData.OKOGU = TextOKOGU;
                    }
                }
                else if (insData.TypePayer == 1)
                {
                    insData.OKOGU = TextOKOGU;
                }

                insData.INN = (TypeInsurer == "Индивидуальный предприниматель") ? TextINN_IP : TextINN_UR;
                insData.OKTMO = (TextOKATO == null) ? null : TextOKATO.ToString();
                insData.OKWED = (TextOKVED == null) ? null : TextOKVED.ToString();
                // OKPO is checked for every payer type: lengths of 8, 10 and 14 characters are
                // accepted, and an empty or null value is copied as is. Example: a 7-character
                // value shows the warning and stops before the contact and person fields are
                // copied.
                if (!String.IsNullOrEmpty(TextOKPO))
                {
                    char[] okpo_len = TextOKPO.ToCharArray();
                    if (okpo_len.Length == 8 || okpo_len.Length == 10 || okpo_len.Length == 14)
                    {
                        insData.OKPO = TextOKPO.ToString();
                    }
                    else
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Поле \"Код по ОКПО\" состоит из 8, 10 или 14 цифр.", "Ok");
                        NoProblem = false;
                        return;
                    }
                }
                else
                {
                    insData.OKPO = TextOKPO;
                }
                insData.OrgLegalForm = TextPravoForma;
                insData.PhoneContact = TextPhone;
                insData.Mail = TextEmail;

                // Руководитель
                insData.BossDolgn = BossDolgn_;
                insData.BossFIO = BossFIO_;
                insData.BossPrint = Check1;

                // Лицо ответственный за ввод информации
                insData.BossDolgnDop = BossDolgnDop_;
                insData.BossFIODop = BossFIODop_;
                insData.BossDopPrint = Check2;

                insData.BuchgFIO = BuchgFIO_;
                insData.BuchgPrint = Check3;

                // Исполнитель
                insData.PerformerDolgn = PerformerDolgn_;
                insData.PerformerFIO = PerformerFIO_;
                insData.PerformerPrint = Check4;

                // Fields that belong to the other payer type are written as null, so changing a
                // record's type clears them.
                insData.Name = (TypeInsurer == "Организация") ? TextName : null;
                insData.NameShort = (TypeInsurer == "Организация") ? TextNameShort : null;
                insData.LastName = (TypeInsurer == "Индивидуальный предприниматель") ? TextLastname : null;
                insData.FirstName = (TypeInsurer == "Индивидуальный предприниматель") ? TextFirstName : null;
                insData.MiddleName = (TypeInsurer == "Индивидуальный предприниматель") ? TextSurName : null;

                insData.KPP = (TypeInsurer == "Организация") ? TextKPP : null;
                insData.EGRUL = (TypeInsurer == "Организация") ? (TexEGRUL == null) ? null : TexEGRUL.ToString() : null;

                insData.EGRIP = (TypeInsurer == "Индивидуальный предприниматель") ? TexEGRIP : null;

                // InsuranceNumber holds the joined digits for entrepreneurs, which may be empty,
                // and null for organizations.
                if (insData.TypePayer == 1)
                {
                    insData.InsuranceNumber = snils_text;
                }
                else if (insData.TypePayer == 0)
                {
                    insData.InsuranceNumber = null;
                }


                // Organizations store YearBirth 0. For entrepreneurs, a ValueBirth outside the
                // Int16 range throws OverflowException, which the catch turns into NoProblem
                // false.
                insData.YearBirth = (TypeInsurer == "Индивидуальный предприниматель") ? Convert.ToInt16(ValueBirth) : (Int16)(0);
                // A control number of 0 means none was parsed, so ControlNumber keeps its previous
                // value, including on an organization.
                if (snils_text_control != 0)
                {
                    insData.ControlNumber = snils_text_control;
                }

            }
            catch (Exception ex)
            {
                NoProblem = false;
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        #endregion

        #region отправка введенное в БД
        /// <summary>
        /// Handles the save command in this order: validate, copy the form with GetData, update the
        /// settings folders, then add or overwrite the row according to FormsOptions.Action. A
        /// successful add or edit opens the insurer form and closes this window through
        /// CloseAction. Failures show a message and leave this window open with the typed values.
        /// </summary>
        private void saveBtn_Click()
        {
            try
            {
                // Only emptiness is checked here; the OKOGU, OKPO and number parsing checks happen
                // inside GetData.
                if (validation())
                {
                    // Both flags are reset before GetData, which clears NoProblem when an
                    // OKOGU or OKPO length check fails or the copy throws.
                    cleanData = true;
                    NoProblem = true;
                    GetData();
                    if (NoProblem)
                    {
                        // если файл существует в настройка удаляем и создаем новый, пересохраняем таблицу в БД
                        if (Options.InsurerFolders.Any(x => x.regnum == insData.RegNum))
                        {
                            // This removal and rewrite of the settings file run before the
                            // database write, so they take effect even if the write below fails.
                            var data = Options.InsurerFolders.FirstOrDefault(x => x.regnum == insData.RegNum);
                            Options.InsurerFolders.Remove(data);
                            methodsNonStatic.writeSetting();
                        }
                        // если редактируем запись, которая является текущей в настройках, то обновляем регистрационный номер в текущей записи в нстроках.
                        if (Options.InsID == insData.ID)
                        {
                            // Also runs before the database write, so the current settings entry
                            // carries the new RegNum even when saving fails.
                            Options.CurrentInsurerFolders.regnum = insData.RegNum;
                            methodsNonStatic.writeSetting();
                        }
                        // The mode is read again from FormsOptions.Action at save time. A value
                        // other than "add" or "edit" saves nothing and leaves the window open.
                        action = FormsOptions.Action;
                        switch (action)
                        {
                            case "add":
                                try
                                {
                                    // Checks RegNum for duplicates against the database; only a
                                    // number not yet present is added.
                                    if (!db.Insurer.Any(x => x.RegNum == insData.RegNum))
                                    {
                                        db.Insurer.Add(insData);
                                        try
                                        {
                                            db.SaveChanges();
                                            #region подготовка к окну внизу
                                            {
                                                cleanData = false;
                                                _dialogService.ShowDialog_InsurerFrm(_mainWindow);
                                                CloseAction.Invoke();
                                            }

                                            #endregion
                                        }
                                        catch (Exception ex)
                                        {
                                            // Detaching removes the failed entity from the shared
                                            // context, so a later SaveChanges on this context does
                                            // not try to insert it again.
                                            db.Entry(insData).State = EntityState.Detached;
                                            log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                                            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка записи в базу данных", ex.Message, "Ok");
                                        }
                                    }
                                    else
                                    {
                                        string error = "Страхователь с рег. номером " + insData.RegNum + " уже существует в БД!";
                                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка записи в базу данных", error, "Ok");
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                break;
                            case "edit":
                                // The edit path copies onto a row loaded by a new context instead
                                // of saving insData itself, which was loaded by the previous
                                // context with its DictionaryOrgType included.
                                db = new pu6Entities();
                                Insurer rect = db.Insurer.Where(x => x.ID == insData.ID).FirstOrDefault();
                                try
                                {
                                    // Collects the instance properties of Insurer whose setter is
                                    // not virtual; properties with a virtual setter are left out
                                    // of the copy.
                                    var propsT = typeof(Insurer).GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Where(p => !p.GetSetMethod().IsVirtual).ToArray();

                                    foreach (var field in Array.ConvertAll(propsT, x => x.Name))
                                    {
                                        // Leading underscores are trimmed from each name before
                                        // the public property of that name is looked up. Names
                                        // with no match on insData are skipped. Each remaining
                                        // value, ID included, is copied from insData to rect.
                                        string fd = field.TrimStart('_');
                                        PropertyInfo prop = insData.GetType().GetProperty(fd);
                                        if (prop != null)
                                        {
                                            object value = prop.GetValue(insData);
                                            rect.GetType().GetProperty(fd).SetValue(rect, value);
                                        }
                                    }
                                    // Marking the whole entity Modified makes SaveChanges update
                                    // every column, not only the ones whose values changed.
                                    db.Entry(rect).State = EntityState.Modified;
                                    db.SaveChanges();
                                    #region подготовка к окну внизу
                                    {
                                        cleanData = false;
                                        _dialogService.ShowDialog_InsurerFrm(_mainWindow);
                                        CloseAction.Invoke();
                                    }

                                    #endregion
                                }
                                catch (Exception ex)
                                {
                                    log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка записи в базу данных", ex.Message, "Ok");
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // Both branches show the accumulated messages. msgError is then cleared so the
                    // next attempt starts from an empty list.
                    if (TypeInsurer == "Организация")
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", msgError, "Ok");
                    }
                    else
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", msgError, "Ok");
                    }

                    msgError = "";
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        #endregion
    }
}
