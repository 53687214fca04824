/*
 * Edits one DocumentTypes record, or creates one when none matches. The constructor looks up the
 * row whose ID is in the static Transport.ID, copies its Code and Name into the bound properties,
 * then resets Transport.ID to 0. Save writes the properties back through the same context that
 * loaded the row, or adds a new row.
 */
using Avalonia.Controls;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    public class DocTypesEditViewModel : ViewModelBase
    {
        IDialogService _dialogService;
        Window _mainWindow;

        public long id { get; set; }
        public string Action { get; set; }

        public Action CloseAction { get; set; }

        /// <summary>
        /// One context for the whole edit, so the record found in the constructor stays tracked and
        /// SaveChanges can update it.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();

        private string _code;
        private string _name;

        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> cancelBtn { get; }

        public DocumentTypes dts { get; set; }

        public DocTypesEditViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                cancelBtn = ReactiveCommand.Create(cancelBtn_Click);

                // When no row matches, for example when Transport.ID is 0, dts stays null and
                // saving adds a new record.
                dts = db.DocumentTypes.FirstOrDefault(x => x.ID == Transport.ID);
                if (dts != null)
                {
                    code = dts.Code;
                    name = dts.Name;
                }

                // Reset so the next open without a fresh ID starts blank.
                Transport.ID = 0;
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void saveBtn_Click()
        {
            try
            {
                if (dts != null)
                {
                    dts.Code = code;
                    dts.Name = name;
                    db.SaveChanges();
                }
                else if (dts == null)
                {
                    DocumentTypes newDT = new DocumentTypes()
                    {
                        Code = code,
                        Name = name
                    };
                    db.DocumentTypes.Add(newDT); 
                    // Keeping the new row in dts means a second save updates it.
                    dts = newDT;
                    db.SaveChanges();
                }
                // Closes _mainWindow directly, while cancel uses CloseAction.
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "При сохранении данных произошла ошибка!", ex.ToString(), "Ok");
            }
        }

        public void cancelBtn_Click()
        {
            CloseAction();
        }

        public string code
        {
            get { return _code; }
            set
            {
                _code = value;
                OnPropertyChanged("code");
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
