/*
 * Drives the add/edit dialog for one additional-tariff record. At construction, PreLoad reads the
 * mode from the static FormsOptions.Action. It either creates a new entity or loads the one whose
 * ID is in Transport.ID, then copies its fields into bound properties. Saving parses those
 * properties back onto the same entity, commits through this instance's own database context and
 * closes through CloseAction.
 */
using System;
using System.Reactive;
using ReactiveUI;
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    public class SpecOcenkaDopTariffEditViewModel : ViewModelBase
    {

        /// <summary>
        /// Kept for the dialog's lifetime. An entity loaded by Find is tracked by this context,
        /// which is how SaveChanges writes edits without an explicit update call.
        /// </summary>
        private pu6Entities db = new pu6Entities();

        private IDialogService _dialogService;
        private Window _mainWindow;
        public long id { get; set; }
        public string Action { get; set; }
        private Logging log = new Logging();


        public Action CloseAction { get; set; }
        public SpecOcenkaUslTrudaDopTariff formData { get; set; }

        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }

        public SpecOcenkaDopTariffEditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);
                PreLoad();
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
            }
        }

        /// <summary>
        /// A parse failure, such as an empty tariff or a basis outside 0–255, is logged and shown
        /// in a message box. The dialog stays open because CloseAction is reached only after
        /// SaveChanges succeeds. Fields set before the failing step remain on formData.
        /// </summary>
        public void saveBtn_Click()
        {
            try
            {
                if (dateBegin != null)
                {
                    // Going through a string and taking Date keeps only the calendar day, stored
                    // as midnight.
                    formData.DateBegin = DateTime.Parse(dateBegin.ToString()).Date;
                }
                else
                {
                    formData.DateBegin = null;
                }

                if (dateEnd != null)
                {
                    formData.DateEnd = DateTime.Parse(dateEnd.ToString()).Date;
                }
                else
                {
                    formData.DateEnd = null;
                }
                // osnovanieBox must hold a whole number that fits in a byte. The list view shows 0
                // as one label and any other value as the other.
                formData.Type = byte.Parse(osnovanieBox);
                formData.Rate = decimal.Parse(tariff);
                // Only a new entity, whose ID is still 0, is added. An edited entity is already
                // tracked, so SaveChanges alone updates it.
                if (formData.ID == 0)
                    db.SpecOcenkaUslTrudaDopTariff.Add(formData);
                db.SaveChanges();
                CloseAction();
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + e.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка сохранения", e.ToString(), "Ok", null);
            }
        }

        private void closeBtn_Click()
        {
            CloseAction();
        }

        /// <summary>
        /// The list hands over the task in FormsOptions.Action and, to edit, the row in Transport.ID.
        /// </summary>
        public void PreLoad()
        {
            // Read once, during construction, so the caller must set FormsOptions.Action before
            // creating this view model. Any value other than add or edit leaves formData null.
            Action = FormsOptions.Action;
            switch (Action)
            {
                case "add":
                    formData = new SpecOcenkaUslTrudaDopTariff();
                    // New records default to basis 0.
                    osnovanieBox = "0";
                    break;
                case "edit":
                    updateTextBoxes();
                    break;
                default:
                    break;
            }
        }
        private void updateTextBoxes()
        {
            formData = db.SpecOcenkaUslTrudaDopTariff.Find(Transport.ID);
            // A missing Type shows as 0, and a missing Rate leaves the tariff box empty.
            osnovanieBox = (formData.Type ?? 0).ToString();
            tariff = formData.Rate?.ToString();
            dateBegin = formData.DateBegin;
            dateEnd = formData.DateEnd;
        }
        private string _tariff;
        public string tariff
        {
            get
            {
                return _tariff;
            }
            set
            {
                _tariff = value;
                base.OnPropertyChanged("tariff");
            }
        }

        private DateTime? _dateBegin;
        public DateTime? dateBegin
        {
            get
            {
                return _dateBegin;
            }
            set
            {
                _dateBegin = value;
                base.OnPropertyChanged("dateBegin");
            }
        }

        private DateTime? _dateEnd;
        public DateTime? dateEnd
        {
            get
            {
                return _dateEnd;
            }
            set
            {
                _dateEnd = value;
                base.OnPropertyChanged("dateEnd");
            }
        }

        private string _osnovanieBox;
        public string osnovanieBox
        {
            get
            {
                return _osnovanieBox;
            }
            set
            {
                _osnovanieBox = value;
                base.OnPropertyChanged("osnovanieBox");
            }
        }
    }
}
