/*
 * Backs an Avalonia dialog that adds or edits one record of section 3 of the RW3_2015 form: a base
 * code picked from a fixed list, a year, a month and a fee sum. The constructor copies the
 * record's values into bindable properties according to the action string. One reactive command
 * writes them back and closes the window; the other discards the record and closes it. The caller
 * must assign CloseAction before a button fires, then read SaveClicked and formData after the
 * window closes to learn the outcome.
 */
using Avalonia.Controls;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels.FormsRW3_2015
{
    /// <summary>
    /// Диалоговое окно формы РСВ
    /// </summary>
    public class RW3_2015_3_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region Поля и свойства
        Logging log = new Logging();
        IDialogService _dialogService;
        private Window _mainWindow;
        /// <summary>
        /// List order defines the codes: position i holds code i+1, so index 2 is code 3.
        /// </summary>
        public ObservableCollection<string> CodeBaseList { get; } = new ObservableCollection<string>()
        {
            "1 - доначисление по актам камеральных проверок",
            "2 - доначисление по актам выездных проверок",
            "3 - самостоятельное доначисление",
            "4 - корректировка базы для начисления",
        };
        /// <summary>
        /// Not bounds-checked here; a stored CodeBase of 0 becomes index -1.
        /// </summary>
        int _SelectedCodeBaseIndex;

        /// <summary>
        /// Индекс выбранного кода основания в списке CodeBaseList (код = индекс + 1)
        /// </summary>
        public int SelectedCodeBaseIndex { get { return _SelectedCodeBaseIndex; } set { _SelectedCodeBaseIndex = value; OnPropertyChanged("SelectedCodeBaseIndex"); } }
        short _Year;
        public short Year { get { return _Year; } set { _Year = value; OnPropertyChanged("Year"); } }
        byte _Month;
        public byte Month { get { return _Month; } set { _Month = value; OnPropertyChanged("Month"); } }
        decimal _SumFee;
        public decimal SumFee { get { return _SumFee; } set { _SumFee = value; OnPropertyChanged("SumFee"); } }
        #endregion
        #region Аргументы диалога
        /// <summary>
        /// Аргументы диалога:
        /// add - добавление новой записи,
        /// edit - изменение записи.
        /// </summary>
        public string action { get; set; }
        /// <summary>
        /// Объект класса FormsRW3_2015_Razd_3 с данными формы.
        /// </summary>
        public Models.FormsRW3_2015_Razd_3 formData { get; set; }
        /// <summary>
        /// Метка состояния окна:
        /// false - необходимо закрыть окно без сохранения,
        /// true - необходимо закрыть окно с сохранением.
        /// </summary>
        public bool SaveClicked { get; set; }
        /// <summary>
        /// Действие окна, в котором создаётся объект
        /// </summary>
        public Action CloseAction { get; set; }
        #endregion
        #region Кнопки
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }
        #endregion
        #region Конструктор
        /// <summary>
        /// Конструктор (вызывается через ключевое слово new)
        /// </summary>
        /// <param name="owner">Окно-владелец</param>
        /// <param name="act">Добавить или отредактировать запись</param>
        /// <param name="data">Редактируемая запись</param>
        public RW3_2015_3_EditViewModel(Window owner, string act, Models.FormsRW3_2015_Razd_3 data)
        {
            // Any exception during setup is logged and swallowed, so the object can be left partly
            // initialized, for example without commands if the failure happens before they are
            // created.
            try
            {
                _dialogService = new DialogService();
                _mainWindow = owner;

                action = act;
                // A null record is replaced with a new one so the edit branch can read its
                // nullable fields without a null check.
                formData = data ?? new Models.FormsRW3_2015_Razd_3();

                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
                CancelBtn = ReactiveCommand.Create(CancelBtn_Click);

                // Переносим данные на форму
                switch (action)
                {
                    case "add":
                        // In add mode a fresh record is used whatever was passed in, and the
                        // fields get fixed starting values with the first base code selected.
                        formData = new FormsRW3_2015_Razd_3();
                        Year = 2014;
                        Month = 12;
                        SumFee = 0;
                        SelectedCodeBaseIndex = 0;
                        break;
                    case "edit":
                        // Each missing value falls back on its own: current year, month 1, sum 0,
                        // first code; for example CodeBase 4 becomes index 3. An action other than
                        // "add" or "edit" leaves every field at its type default.
                        Year = formData.Year.HasValue ? formData.Year.Value : (short)DateTime.Now.Year;
                        Month = formData.Month.HasValue ? formData.Month.Value : (byte)1;
                        SumFee = formData.SumFee.HasValue ? formData.SumFee.Value : 0;
                        SelectedCodeBaseIndex = formData.CodeBase.HasValue ? formData.CodeBase.Value - 1 : 0;
                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod().Name}_{ex.Message}");
            }
        }
        #endregion
        #region Обработчики нажатий на кнопки
        /// <summary>
        /// Кнопка "Сохранить"
        /// </summary>
        private void SaveBtn_Click()
        {
            // Values are written into the formData object itself, which in edit mode is the record
            // the caller passed in, so that record changes in place; index 3 is stored as code 4.
            try
            {
                // Получаем данные из формы
                formData.CodeBase = (byte)(SelectedCodeBaseIndex + 1);
                formData.Year = Year;
                formData.Month = Month;
                formData.SumFee = SumFee;

                // SaveClicked is set before CloseAction runs, so whatever reacts to the close
                // already sees the saved state.
                SaveClicked = true;
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                log.LogError($"{GetType().Name}_{MethodBase.GetCurrentMethod().Name}_{ex.Message}");
            }
        }

        /// <summary>
        /// Кнопка "Отменить"
        /// </summary>
        private void CancelBtn_Click()
        {
            // After cancel the caller reads false and a null formData; a record passed in for edit
            // keeps its original values because nothing was written to it.
            SaveClicked = false;
            formData = null;
            CloseAction?.Invoke();
        }
        #endregion
    }
}
