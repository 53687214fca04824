/*
 * Edits one PlatCategory record: the constructor loads it into five bound properties, and SaveEdit
 * writes them back. PreLoad copies Code, Name, DateBegin, DateEnd and FullName into KodText,
 * NameText, DateFrom, DateTo and DisText. SaveEdit_Click fetches the same record again through the
 * same context, copies the properties onto it, saves and closes through CloseAction.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;
using ReactiveUI;
using System.Reactive;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Models;
using PU.Services;
using PU.Classes;
using PU.Views;
using System.Reflection;
using Avalonia.Media;
using System.Linq.Expressions;
using static System.Net.WebRequestMethods;

namespace PU.ViewModels
{
    public class PlatCategoryFrmEditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        private Window _mainWindow;
        /// <summary>
        /// Stays 0 until PreLoad fills it from Transport.ID.
        /// </summary>
        public long id { get; set; }
        public Action CloseAction { get; set; }
        public ReactiveCommand<Unit, Unit> SaveEdit { get; }

        private string _KodText;
        private string _NameText;
        private DateTime? _DateFrom;
        private DateTime? _DateTo;
        private string _DisText;

        public PlatCategoryFrmEditViewModel(Window mainWindow)
        {
            try
            {
                // Инициализация прочих вещей
                this._mainWindow = mainWindow;
                this._dialogService = new DialogService();
                SaveEdit = ReactiveCommand.Create(SaveEdit_Click);
                // Runs while id is still 0, so at construction the record is always picked by
                // Transport.ID.
                PreLoad();
            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }
        }

        public void SaveEdit_Click()
        {
            try
            {
                PlatCategory auser = (from x in db.PlatCategory
                                      where x.ID == id
                                      select x).FirstOrDefault();

                // If no record has this id, nothing is saved and the window stays open. A failure
                // in SaveChanges is only logged and also leaves it open, and CloseAction must be
                // set before saving.
                if (auser != null)
                {
                    auser.Code = KodText;
                    auser.Name = NameText;
                    auser.DateBegin = DateFrom != null ? DateFrom : null;
                    auser.DateEnd = DateTo != null ? DateTo : null;
                    auser.FullName = DisText;

                    db.SaveChanges();

                    CloseAction.Invoke();
                }
            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }
        }

        public void PreLoad()
        {
            try
            {
                if (id == 0)
                {
                    id = Transport.ID;
                }

                // If no row has this ID, the properties keep their current values, which are null
                // at construction.
                var bdList = db.PlatCategory.Where(x => x.ID == id).ToList();

                foreach (var employee in bdList)
                {
                    KodText = employee.Code;
                    NameText = employee.Name;
                    DateFrom = employee.DateBegin;
                    DateTo = employee.DateEnd;
                    DisText = employee.FullName;
                }
            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }
        }

        public string KodText
        {
            get { return _KodText; }
            set
            {
                _KodText = value;
                OnPropertyChanged("KodText");
            }
        }
        public string NameText
        {
            get { return _NameText; }
            set
            {
                _NameText = value;
                OnPropertyChanged("NameText");
            }
        }
        public DateTime? DateFrom
        {
            get { return _DateFrom; }
            set { _DateFrom = value; OnPropertyChanged(nameof(DateFrom)); }
        }
        public DateTime? DateTo
        {
            get { return _DateTo; }
            set { _DateTo = value; OnPropertyChanged(nameof(DateTo)); }
        }
        public string DisText
        {
            get { return _DisText; }
            set
            {
                _DisText = value;
                OnPropertyChanged("DisText");
            }
        }
    }
}
