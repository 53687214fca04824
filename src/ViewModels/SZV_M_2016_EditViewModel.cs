/*
 * Edits or adds one SZV-M form header using its own database context, separate from the ODV-1
 * windows. The constructor reads the mode from FormsOptions.Action, and Load then either fetches
 * the form by Transport.ID into the properties or starts a blank entity. SaveBtn validates the
 * input, copies the properties back, adds the entity when new, saves the context and closes the
 * window. Validation errors are listed through ValidationService, and database errors are shown in
 * a message box.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    // модель представления для формы "Добавление СЗВ-М"
    public class SZV_M_2016_EditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// One context per window. The edited entity is tracked by it, so SaveChanges writes edits
        /// without an explicit update call.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        public ValidationService val = new ValidationService();
        public FormsSZV_M_2016 SZVM { get; set; } // новый или редактируемый объект
        public string action { get; set; } // "add" или "edit", из FormsOptions.Action

        /// <summary>
        /// Defaults for a new form: the current year, January, the first type and today's date.
        /// </summary>
        private short _Year = (short)DateTime.Now.Year;
        private int _Month = 1;
        private int _TypeInfo;
        private DateTime? _DateUnderwrite = DateTime.Now.Date;

        public SZV_M_2016_EditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                // Read once before Load, so later changes to FormsOptions.Action do not switch
                // this window's mode.
                action = FormsOptions.Action;
                Load();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        // процедура загрузки данных из БД: при редактировании Transport.ID — ID формы
        private void Load()
        {
            if (action == "edit")
            {
                // First throws when the ID is unknown, and the constructor catches and logs that.
                SZVM = db.FormsSZV_M_2016.First(x => x.ID == Transport.ID);
                Year = SZVM.YEAR;
                Month = SZVM.MONTH;
                // TypeInfoID starts at 1, the combo box index at 0.
                TypeInfo = (int)SZVM.TypeInfoID - 1;
                DateUnderwrite = SZVM.DateFilling;
            }
            else SZVM = new FormsSZV_M_2016();
        }

        // Процедура записи данных в базу
        public void SaveBtn_Click()
        {
            if (!validation())
            {
                val.Show(_mainWindow);
                return;
            }
            try
            {
                // The insurer always comes from Options.InsID, on edit as well as on add.
                SZVM.InsurerID = Options.InsID;
                SZVM.YEAR = Year;
                SZVM.MONTH = (byte)Month;
                SZVM.TypeInfoID = TypeInfo + 1;
                // Value cannot fail here, because validation has already rejected a null date.
                SZVM.DateFilling = DateUnderwrite.Value;
                if (action != "edit") db.FormsSZV_M_2016.Add(SZVM);
                db.SaveChanges();
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                // Shows the inner exception's message when there is one, since EF wraps database
                // errors in an outer exception, and otherwise the exception's own message. The
                // window stays open.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка при сохранении формы СЗВ-М!", ex.InnerException?.Message ?? ex.Message, "Ok", null);
            }
        }

        private bool validation()
        {
            // Clears earlier messages so each run lists only current problems. Every check runs,
            // so all errors are shown at once.
            val.Clear();
            bool Valid = true;
            if (Month < 1 || Month > 12)
            {
                val.Add("\"Месяц\" не выбран");
                Valid = false;
            }
            // -1 is the combo box value for no selection.
            if (TypeInfo < 0)
            {
                val.Add("\"Тип формы\" не выбран");
                Valid = false;
            }
            if (!DateUnderwrite.HasValue)
            {
                val.Add("\"Дата заполнения\" не заполнена");
                Valid = false;
            }
            return Valid;
        }

        public short Year
        {
            get { return _Year; }
            set { _Year = value; OnPropertyChanged("Year"); }
        }

        public int Month
        {
            get { return _Month; }
            set { _Month = value; OnPropertyChanged("Month"); }
        }

        public int TypeInfo
        {
            get { return _TypeInfo; }
            set { _TypeInfo = value; OnPropertyChanged("TypeInfo"); }
        }

        public DateTime? DateUnderwrite
        {
            get { return _DateUnderwrite; }
            set { _DateUnderwrite = value; OnPropertyChanged("DateUnderwrite"); }
        }
    }
}
