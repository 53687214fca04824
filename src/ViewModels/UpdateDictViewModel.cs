/*
 * Shows a fixed list of reference tables and, on Save, updates the working database from the
 * reference database in one call run on a background task. Each row's Status is the only progress
 * feedback: every row shows "..." during the run and "✓" after it succeeds. The target path is
 * taken from the stored settings, falling back to Options.DBActual.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Threading.Tasks;

namespace PU.ViewModels
{
    /// <summary>
    /// Синхронизация справочников: lists the reference tables that DictionariesSynchronization
    /// copies from Base_emp/pu6_emp.db3 into the working database, and runs that copy.
    /// </summary>
    public class UpdateDictViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        private ObservableCollection<DictRow> _GridTable = new ObservableCollection<DictRow>();
        private DictRow _SelectedGrid;

        /// <summary>
        /// Derives from ViewModelBase so a changed Status updates its grid row in place.
        /// </summary>
        public class DictRow : ViewModelBase
        {
            private string _Status;
            public int ID { get; set; }
            public string Name { get; set; }
            public string TableName { get; set; }
            public string Status
            {
                get => _Status;
                set { _Status = value; OnPropertyChanged(nameof(Status)); }
            }
        }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        public UpdateDictViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            SaveBtn = ReactiveCommand.CreateFromTask(SaveBtn_Click);
            CancelBtn = ReactiveCommand.Create(() => _mainWindow?.Close());
            // Each pair is the table name and its caption; rows are numbered from 1 in this order.
            string[,] tables =
            {
                { "DocumentTypes", "Типы документов" },
                { "KodVred_1", "Списки вредных профессий: разделы" },
                { "FormsSZV_TD_2020_TypesOfEvents", "Типы сведений (СЗВ-ТД)" },
                { "DictionaryOrgType", "Коды типа организации" },
                { "DictionaryPost", "Коды наименования должности (профессии)" },
                { "DictionaryZvUch", "Коды ученых званий" },
                { "DictionaryZvPoch", "Коды почетных званий" },
                { "DictionarySOUZ", "Классы условий труда" },
                { "DictionaryDealType", "Виды договоров" },
                { "DictionaryDealTime", "Сроки договоров" },
                { "DictionaryAttestat", "Результаты аттестации" },
                { "DictionarySpecCh", "Специальные части" },
                { "DictionarySysOpl", "Системы оплаты труда" },
                { "DictionaryOBType", "Типы обращений" },
                { "DictionaryKvartal", "Кварталы" },
                { "Countries", "Страны мира" },
                { "DictionaryStatusZL", "Коды категорий застрахованных лиц" },
                { "DictionaryCategoryIP", "Коды категорий ИП" },
                { "KodVred_2", "Списки вредных профессий: подразделы" },
                { "KodVred_3", "Списки вредных профессий: позиции" },
                { "TariffPlat", "Тарифы страховых взносов" },
                { "MROT", "База для начисления страховых взносов и МРОТ" },
                { "DopTariff", "Дополнительные тарифы" },
                { "CodeBaseRW3_2015", "Тарифы для взносов на доп. соц. обеспечение" },
                { "DictionaryReasonFired", "Коды причин увольнения" },
                { "DictionaryCategory", "Коды категорий персонала" },
                { "DictionaryViplati", "Коды выплат" },
                { "DictionaryOKWED", "Классификатор ОКВЭД" },
                { "UslDosrNazn", "Условия досрочного назначения пенсии" },
                { "TerrUsl", "Территориальные условия" },
                { "OsobUslTruda", "Особые условия труда" },
                { "IschislStrahStajOsn", "Исчисление страхового стажа: основание" },
                { "IschislStrahStajDop", "Исчисление страхового стажа: доп. сведения" },
                { "SpecOcenkaUslTruda", "Специальная оценка условий труда" },
            };
            for (int i = 0; i < tables.GetLength(0); i++)
                GridTable.Add(new DictRow { ID = i + 1, TableName = tables[i, 0], Name = tables[i, 1], Status = "" });
        }

        /// <summary>
        /// The reference database ships next to the program; the target is the active database.
        /// </summary>
        public async Task SaveBtn_Click()
        {
            // Resolved from the program's own folder, not the working directory.
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Base_emp", "pu6_emp.db3");
            var props = new Props();
            // Settings are reread on each click, so a database switched since the window opened is
            // still used.
            props.ReadXml();
            // The first entry marked actual wins; Options.DBActual is used only if none is marked.
            string target = props.Fields.DBList.FirstOrDefault(x => x.actual)?.path ?? Options.DBActual?.path;
            // Both files must exist before any row status changes; otherwise only the message is
            // shown.
            if (!File.Exists(source) || string.IsNullOrWhiteSpace(target) || !File.Exists(target))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Не найдена эталонная или рабочая база данных.", "Ok", null);
                return;
            }
            try
            {
                // The synchronization takes only the two paths, so every row gets the same status
                // at once.
                foreach (var row in GridTable) row.Status = "...";
                // Task.Run keeps the work off the UI thread; the await resumes here afterwards,
                // before the rows are marked done.
                await Task.Run(() => DictionariesSynchronization.SynchronizeDatabasesAsync(source, target));
                foreach (var row in GridTable) row.Status = "✓";
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Синхронизация справочников", "Синхронизация справочников завершена.", "Ok", null);
            }
            catch (Exception ex)
            {
                // A failure is only logged: no message is shown and the rows keep showing "...".
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// The constructor fills this collection before any binding reads it; replacing it is
        /// announced so a bound grid picks up the new one.
        /// </summary>
        public ObservableCollection<DictRow> GridTable
        {
            get => _GridTable;
            set { _GridTable = value; OnPropertyChanged(nameof(GridTable)); }
        }

        public DictRow SelectedGrid
        {
            get => _SelectedGrid;
            set { _SelectedGrid = value; OnPropertyChanged(nameof(SelectedGrid)); }
        }
    }
}
