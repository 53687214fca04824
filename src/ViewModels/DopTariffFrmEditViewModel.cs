/*
 * Form model for adding or editing one DopTariff row: a year and two nullable tariff values bound
 * to numeric inputs. The constructor stores the action and runs PreLoad. In "edit" mode, PreLoad
 * fills the three values from the row whose ID is id, or Transport.ID when id is 0. SaveEdit
 * inserts a new row through a short-lived context for "add", or updates the row tracked by the db
 * field for "edit". It calls CloseAction only after a save succeeds. When no action is given, both
 * methods fall back to FormsOptions.Action.
 */
using Avalonia.Controls;
using ReactiveUI;
using System;
using System.Reflection;
using System.Reactive;
using PU.Services;
using PU.Models;
using System.Linq;

namespace PU.ViewModels
{
    public class DopTariffFrmEditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        public long id { get; set; }
        public string Action { get; set; }
        public Action CloseAction { get; set; }
        private Models.pu6Entities db = new pu6Entities();
        private Services.Logging log = new Services.Logging();
        private Window _mainWindow;
        /// <summary>
        /// Starting year for a new entry; PreLoad replaces it in edit mode when a matching row
        /// exists.
        /// </summary>
        private short? _YearNumericUpDown = 2014;
        private decimal? _Ch1NumericUpDown;
        private decimal? _Ch2NumericUpDown;
        public ReactiveCommand<Unit, Unit> SaveEdit { get; }
        public short? YearNumericUpDown
        {
            get { return _YearNumericUpDown; }
            set
            {
                _YearNumericUpDown = value;
                OnPropertyChanged("YearNumericUpDown");
            }
        }
        public decimal? Ch1NumericUpDown
        {
            get { return _Ch1NumericUpDown; }
            set
            {
                _Ch1NumericUpDown = value;
                OnPropertyChanged("Ch1NumericUpDown");
            }
        }
        public decimal? Ch2NumericUpDown
        {
            get { return _Ch2NumericUpDown; }
            set
            {
                _Ch2NumericUpDown = value;
                OnPropertyChanged("Ch2NumericUpDown");
            }
        }
        /// <summary>
        /// action is expected to be "add" or "edit"; the empty default makes PreLoad and
        /// SaveEdit_Click use FormsOptions.Action instead.
        /// </summary>
        public DopTariffFrmEditViewModel(Window mainWindow, string action = "", DopTariffFrmViewModel.GridItem item = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                SaveEdit = ReactiveCommand.Create(SaveEdit_Click);
                Action = action;
                PreLoad();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }

        public void SaveEdit_Click()
        {
            try
            {
                // For example, an empty Action with FormsOptions.Action set to "edit" turns this
                // call into an update.
                if (string.IsNullOrEmpty(Action) || string.IsNullOrWhiteSpace(Action))
                {
                    Action = Classes.FormsOptions.Action;
                }

                // There is no default case, so any other action value saves nothing and leaves the
                // window open.
                switch (Action)
                {
                    case "add":
                        // The insert goes through its own context, disposed at the end of the
                        // block, so the new row is never tracked by the db field.
                        using (pu6Entities pu6Entities = new pu6Entities())
                        {
                            DopTariff c = new DopTariff();
                            c.Year = this.YearNumericUpDown;
                            c.Tariff1 = this.Ch1NumericUpDown;
                            c.Tariff2 = this.Ch2NumericUpDown;
                            try
                            {
                                pu6Entities.DopTariff.Add(c);
                                pu6Entities.SaveChanges();
                                // CloseAction runs only after a successful save; a failed save is
                                // swallowed without logging and the form stays open.
                                this.CloseAction();
                            }
                            catch (Exception) { }
                        }

                        break;
                    case "edit":
                        // Updates the entity tracked by db and located by the id that PreLoad
                        // settled on; if no row matches, nothing is saved and the window stays
                        // open.
                        var docTypes = db.DopTariff.FirstOrDefault(x => x.ID == this.id);
                        if (docTypes != null)
                        {
                            docTypes.Year = this.YearNumericUpDown;
                            docTypes.Tariff1 = this.Ch1NumericUpDown;
                            docTypes.Tariff2 = this.Ch2NumericUpDown;
                            try
                            {
                                db.SaveChanges();
                                this.CloseAction();
                            }
                            catch (Exception) { }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
        public void PreLoad()
        {
            try
            {
                if (string.IsNullOrEmpty(Action) || string.IsNullOrWhiteSpace(Action))
                {
                    Action = Classes.FormsOptions.Action;
                }
                // Only edit mode loads existing values; add mode keeps the defaults.
                if (this.Action == "edit")
                {
                    // An id of 0 means the caller set none, so the ID that the list form placed in
                    // Transport.ID is used.
                    if (this.id == default || this.id == 0)
                    {
                        this.id = Classes.Transport.ID;
                    }
                    // If no row matches, the fields keep their defaults (year 2014, both tariffs
                    // null); if several matched, the last one's values would remain.
                    var _data = db.DopTariff.Where(x => x.ID == this.id).ToList();
                    foreach (var item in _data)
                    {
                        this.YearNumericUpDown = item.Year;
                        this.Ch1NumericUpDown = item.Tariff1;
                        this.Ch2NumericUpDown = item.Tariff2;
                    }
                }

            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message.ToString());
            }
        }
    }
}
