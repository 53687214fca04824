/*
 * Add-or-edit form for a settlement period (RaschetPeriod) with year, quarter, name and begin and
 * end dates. The constructor stores the mode string before PreLoad, which fills the bound
 * properties from the row keyed by Transport.ID only in "edit" mode. saveBtn_Click writes the
 * properties back through the form's own context, onto the found row or as a new row, and calls
 * CloseAction only when the save succeeds. On failure the error is logged and shown, and the form
 * stays open.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    public class RaschetPeriodFrmEditViewModel : ViewModelBase
    {
        IDialogService _dialogService;
        Avalonia.Controls.Window _mainWindow;
        public long id { get; set; }
        public Action CloseAction { get; set; }
        public string Action { get; set; }
        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> closeBtn { get; }


        /// <summary>
        /// One context lives for the whole dialog; the row found in edit mode stays tracked here,
        /// so setting its properties is enough for SaveChanges to update it.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Services.Logging log = new Services.Logging();

        /// <summary>
        /// A new period starts with year 2014 until the user changes it.
        /// </summary>
        private short _yearNum = 2014;
        private short _kvartalNum;
        private DateTime? _dateBegin;
        private DateTime? _dateEnd;
        private string _name;

        public RaschetPeriodFrmEditViewModel(Avalonia.Controls.Window mainWindow, string action="")
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                closeBtn = ReactiveCommand.Create(closeBtn_Click);

                // Must be set before PreLoad, which returns at once unless the mode is "edit".
                Action = action;

                PreLoad();
               
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }

        }

        public void saveBtn_Click()
        {
            try
            {

                // Convert.ToByte throws OverflowException for a quarter outside 0..255; control
                // then goes to the outer catch and the error box.
                RaschetPeriod rasch = new RaschetPeriod
                {
                    Year = yearNum,
                    Kvartal =Convert.ToByte(kvartalNum),
                    Name = name,
                    DateBegin = dateBegin == null ? (DateTime?)null : dateBegin,
                    DateEnd = dateEnd == null ? (DateTime?)null : dateEnd,
                };
                // In edit mode the values are copied onto the tracked row returned by Find instead
                // of attaching rasch, so the save updates that row and inserts nothing.
                if (Action == "edit")
                {
                    RaschetPeriod row = db.RaschetPeriod.Find(id);
                    row.Year = rasch.Year;
                    row.Kvartal = rasch.Kvartal;
                    row.Name = rasch.Name;
                    row.DateBegin = rasch.DateBegin;
                    row.DateEnd = rasch.DateEnd;
                }
                else
                {
                    db.RaschetPeriod.Add(rasch);
                }
                try
                {
                    db.SaveChanges();
                }
                catch
                {
                    // A failed insert is removed from the context again (EF Core detaches an
                    // entity that is still in the Added state), so pressing save again tries only
                    // the new attempt rather than inserting two rows.
                    if (Action != "edit")
                        db.RaschetPeriod.Remove(rasch);
                    // Rethrown so that the outer catch logs the error and shows it to the user.
                    throw;
                }
                // Reached only after a successful save.
                CloseAction();

            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                // The error box shows the full exception text; CloseAction is not called, so the
                // form keeps its values for another try.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка сохранения", ex.ToString(), "Ok");
            }
        }
        private void closeBtn_Click()
        {
            CloseAction();
        }
        /// <summary>
        /// To edit, the list hands the period over in Transport.ID.
        /// </summary>
        public void PreLoad()
        {
            if (Action != "edit") return;
            id = Transport.ID;
            RaschetPeriod row = db.RaschetPeriod.Find(id);
            yearNum = row.Year;
            // A row with no quarter shows 0 in the form.
            kvartalNum = row.Kvartal ?? 0;
            name = row.Name;
            dateBegin = row.DateBegin;
            dateEnd = row.DateEnd;
        }

        public short yearNum
        {
            get { return _yearNum; }
            set
            {
                _yearNum = value;
                OnPropertyChanged("yearNum");
            }
        }

        public short kvartalNum
        {
            get { return _kvartalNum; }
            set
            {
                _kvartalNum = value;
                OnPropertyChanged("kvartalNum");
            }
        }
        public DateTime? dateBegin
        {
            get { return _dateBegin; }
            set
            {
                _dateBegin = value;
                OnPropertyChanged("dateBegin");
            }
        }
        public DateTime? dateEnd
        {
            get { return _dateEnd; }
            set
            {
                _dateEnd = value;
                OnPropertyChanged("dateEnd");
            }
        }

        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("name");
            }
        }
    }
}
