/*
 * Loads the row handed over in RSW2014_Stat, copies its s_ columns and AutoCalc into a separate
 * instance for binding, and lists the tariff codes sorted by Code so that a combo index maps back
 * to a code ID. Save first checks that a code is chosen and that no other row in
 * RSW2014_Stat.RSW_2_1_List already uses it. Only then does it copy the edited values back into
 * the original instance, set its tariff ID and raise Saved. Cancel only clears Saved, so the
 * original row is never touched.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels.FormsRSW1_2014
{
    /// <summary>
    /// Section 2.1 row (one tariff code) of the RSW-1 form. The row comes in and goes back through
    /// RSW2014_Stat.Razd_2_1 and Saved, like the other section editors; the window edits a copy
    /// (Row), which is written into the row only on Save.
    /// </summary>
    public class RSW2014_2_1_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// This context lives as long as the view model but is only read in the constructor, to
        /// load the tariff codes.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        /// <summary>
        /// Index i here is item i of TariffCodeList, because both come from the same ordered list;
        /// TariffCodeSelInd relies on that alignment.
        /// </summary>
        private List<TariffCode> tariffCodes;

        public Action CloseAction { get; set; }
        public string action { get; set; }
        public short yearType { get; set; }
        public FormsRSW2014_1_Razd_2_1 formData { get; set; }
        /// <summary>The copy the window binds to (s_200_0 … s_215i_3).</summary>
        public FormsRSW2014_1_Razd_2_1 Row { get; set; }

        public ObservableCollection<string> TariffCodeList { get; set; }
        private int _TariffCodeSelInd = -1;
        public int TariffCodeSelInd { get => _TariffCodeSelInd; set { _TariffCodeSelInd = value; OnPropertyChanged(nameof(TariffCodeSelInd)); } }
        public bool Is2015 => yearType == 2015;

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CancelBtn { get; }

        public RSW2014_2_1_EditViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            CancelBtn = ReactiveCommand.Create(CancelBtn_Click);
            try
            {
                action = RSW2014_Stat.Action;
                yearType = RSW2014_Stat.yearType;
                // A null Razd_2_1 means a new row: an empty instance is edited, and the duplicate
                // check in Save treats it as not yet in the list.
                formData = RSW2014_Stat.Razd_2_1 ?? new FormsRSW2014_1_Razd_2_1();
                Row = new FormsRSW2014_1_Razd_2_1();
                // Editing a copy means Cancel leaves formData exactly as it came in.
                CopyValues(formData, Row);

                tariffCodes = db.TariffCode.OrderBy(x => x.Code).ToList();
                TariffCodeList = new ObservableCollection<string>(tariffCodes.Select(x => x.Code));
                // FindIndex gives -1 when no code matches, for example for a new row, which leaves
                // the combo empty and makes Save refuse.
                TariffCodeSelInd = tariffCodes.FindIndex(x => x.ID == formData.TariffCodeID);
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>Copies the scalar columns (s_2xx_y, AutoCalc) from one row to another.</summary>
        private static void CopyValues(FormsRSW2014_1_Razd_2_1 from, FormsRSW2014_1_Razd_2_1 to)
        {
            // Only public properties named s_… plus AutoCalc are copied; keys, period fields and
            // TariffCodeID stay as they are in the target.
            foreach (var p in typeof(FormsRSW2014_1_Razd_2_1).GetProperties().Where(p => p.Name.StartsWith("s_") || p.Name == "AutoCalc"))
                p.SetValue(to, p.GetValue(from));
        }

        public void SaveBtn_Click()
        {
            // The lower bound catches the -1 left by FindIndex or by an empty selection.
            if (TariffCodeSelInd < 0 || TariffCodeSelInd >= tariffCodes.Count)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбран код тарифа плательщика", "Ok");
                return;
            }
            long tariffId = tariffCodes[TariffCodeSelInd].ID;
            // A null list counts as empty, so no duplicate can be found.
            var list = RSW2014_Stat.RSW_2_1_List ?? new List<FormsRSW2014_1_Razd_2_1>();
            // One row per tariff code; an edit may keep its own code.
            if (list.Any(x => x.TariffCodeID == tariffId && !ReferenceEquals(x, formData)))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Дублирование записи по ключу уникальности. Строка с таким кодом тарифа уже есть.", "Ok");
                return;
            }
            // If formData is itself an element of RSW_2_1_List, that element is changed in place.
            CopyValues(Row, formData);
            formData.TariffCodeID = tariffId;
            RSW2014_Stat.Razd_2_1 = formData;
            RSW2014_Stat.Saved = true;
            CloseAction?.Invoke();
        }

        public void CancelBtn_Click()
        {
            // Row is discarded and formData keeps its old values.
            RSW2014_Stat.Saved = false;
            CloseAction?.Invoke();
        }
    }
}
