/*
 * A view model for a dialog that adds or edits one FormsODV_1_5_2017_OUT row, holding its two code
 * fields. The mode string is read from FormsOptions.Action when the view model is built. In edit
 * mode the fields are filled from the passed item. Picker buttons open dictionary dialogs through
 * DialogService and copy the shared Transport.NameID into a field when the dialog calls back. Save
 * checks the required code, then either appends a new row to the shared ODV_Stat.ODV15 form or
 * writes the values back into the passed item.
 */
using System;
using System.ComponentModel;
using System.Reactive;
using Avalonia.Media.Imaging;
using PU.Classes;
using PU.Models;
using ReactiveUI;
using Avalonia.Controls;
using PU.Services;
using PU.Views;

namespace PU.ViewModels
{
    public class ODV_1_5_OUT_EditViewModel : ViewModelBase, INotifyPropertyChanged
    {
        public FormsODV_1_5_2017_OUT SendItem;
        private pu6Entities db = new pu6Entities();
        private IDialogService _dialogService;
        private Window _mainWindow;
        private Logging log = new Logging();
        public ReactiveCommand<Unit, Unit> SaveBtn { get; }
        public ReactiveCommand<Unit, Unit> CloseBtn { get; }
        public ReactiveCommand<Unit, Unit> OsobUslTrudaCodeCleanBtn { get; }
        public ReactiveCommand<Unit, Unit> OsobUslTrudaCodeBtn { get; }
        public ReactiveCommand<Unit, Unit> UslDosrNaznCodeBtn { get; }
        public ReactiveCommand<Unit, Unit> CodePositionCleanBtn { get; }
        public ReactiveCommand<Unit, Unit> CodePositionBtn { get; }
        public Action CloseAction { get; set; }
        public string Action { get; set; }
        public string OsobUslTrudaCode { get => _OsobUslTrudaCode; set { _OsobUslTrudaCode = value; OnPropertyChanged("OsobUslTrudaCode"); } }
        public string CodePosition { get => _CodePosition; set { _CodePosition = value; OnPropertyChanged("CodePosition"); } }
        private string _OsobUslTrudaCode = "";
        private string _CodePosition = "";
        /// <summary>
        /// Any exception here, including one from preLoad, is logged and swallowed. The commands
        /// are created before preLoad runs, so they exist even if loading fails.
        /// </summary>
        public ODV_1_5_OUT_EditViewModel(Window mainWindow, FormsODV_1_5_2017_OUT Item = null)
        {
            try
            {
                
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                SaveBtn = ReactiveCommand.Create(saveBtn_Click);
                CloseBtn = ReactiveCommand.Create(closeBtn_Click);
                OsobUslTrudaCodeCleanBtn = ReactiveCommand.Create(OsobUslTrudaCodeCleanBtn_Click);
                OsobUslTrudaCodeBtn = ReactiveCommand.Create(OsobUslTrudaCodeBtn_Click);
                UslDosrNaznCodeBtn = ReactiveCommand.Create(UslDosrNaznCodeBtn_Click);
                CodePositionCleanBtn = ReactiveCommand.Create(CodePositionCleanBtn_Click);
                CodePositionBtn = ReactiveCommand.Create(CodePositionBtn_Click);

                SendItem = Item;
                // The mode is read once, so a later change to FormsOptions.Action does not affect
                // this instance.
                Action = FormsOptions.Action;

                preLoad(SendItem);

            }
            catch (Exception exc)
            {
                log.LogError($"{this.GetType().Name}_{System.Reflection.MethodInfo.GetCurrentMethod().Name}_{exc.Message}");
            }
        }


        private void preLoad(FormsODV_1_5_2017_OUT Item = null)
        {
            // In edit mode Item must be non-null, because its properties are read directly. Any
            // other mode keeps both fields empty.
            if (Action == "edit")
            {
                OsobUslTrudaCode = Item.OsobUslTrudaCode;
                CodePosition = Item.CodePosition;
            }
        }


        private void saveBtn_Click()
        {
            // Only OsobUslTrudaCode is required; an empty CodePosition is saved as "".
            if (String.IsNullOrEmpty(OsobUslTrudaCode))
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Следующие поля должны быть заполнены:\r\n" +
                    "Код особых условий труда/выслуги лет по Классификатору", "Ok");
                return;
            }

            switch (Action)
            {
                case "add":
                    {
                        // The shared form is created on first use, so the first added row also
                        // brings its parent into existence.
                        if (ODV_Stat.ODV15 == null) { ODV_Stat.ODV15 = new FormsODV_1_5_2017(); } 

                        var item = new FormsODV_1_5_2017_OUT
                        {
                            CodePosition = CodePosition ?? "",
                            OsobUslTrudaCode = OsobUslTrudaCode ?? "",
                        };
                        ODV_Stat.ODV15.FormsODV_1_5_2017_OUT.Add(item);

                        // CloseAction must be assigned by whoever opens this view before Save is
                        // used in add mode.
                        CloseAction();
                        break;
                    }

                case "edit":
                    {
                        // The passed item is changed in place, so the caller sees the new values
                        // without any return value.
                        var tmpItem = SendItem;

                        tmpItem.CodePosition = CodePosition ?? "";
                        tmpItem.OsobUslTrudaCode = OsobUslTrudaCode ?? "";

                        _mainWindow.Close();
                        break;
                    }
            }

        }
        private void closeBtn_Click()
        {
            CloseAction();
        }

        private void OsobUslTrudaCodeCleanBtn_Click()
        {
            OsobUslTrudaCode = "";
        }

        private void OsobUslTrudaCodeBtn_Click()
        {
            // When the dictionary dialog calls back, the selection is read from the static
            // Transport.NameID.
            _dialogService.ShowDialog_Diction(_mainWindow, AfterOsobUslTrudaCodeBtn_Click, "OsobUslTruda");
        }

        private void AfterOsobUslTrudaCodeBtn_Click()
        {
            OsobUslTrudaCode = Transport.NameID.ToString();
        }
        private void UslDosrNaznCodeBtn_Click()
        {
            _dialogService.ShowDialog_Diction(_mainWindow, AfterUslDosrNaznCodeBtn_Click, "UslDosrNazn");
        }

        private void AfterUslDosrNaznCodeBtn_Click()
        {
            // This dictionary writes into the same OsobUslTrudaCode field as the OsobUslTruda
            // picker, so whichever picker calls back last wins.
            OsobUslTrudaCode = Transport.NameID.ToString();
        }

        private void CodePositionCleanBtn_Click()
        {
            CodePosition = "";
        }

        private void CodePositionBtn_Click()
        {

            // Transport.TrasnportID is set before the dialog opens so the dialog can read it. For
            // example, a code of "27-1" gives 0, and any other value, including "", gives 1.
            Transport.TrasnportID = OsobUslTrudaCode == "27-1" ? 0 : 1;
                _dialogService.ShowDialog_KodVred(_mainWindow, AfterCodePositionBtn_Click);
        }
        private void AfterCodePositionBtn_Click()
        {
            CodePosition = Transport.NameID.ToString();
        }


    }
}
