/*
 * Backs the add/edit dialog for one department. The caller passes the mode and the target id
 * through shared static state: FormsOptions.Action, and Transport.ID. In add mode Transport.ID is
 * the parent department, or 0 for a top-level one; in edit mode it is the department itself. Edit
 * mode loads code, name and OID during construction. SaveBtn inserts a department for the current
 * insurer Options.InsID or updates the existing one, then calls CloseAction, which the view must
 * set.
 */
using Avalonia.Data;
using Avalonia.Media;
using Avalonia.Styling;
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PU.ViewModels
{
    public class DepartmentsEditFrmViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;

        /*  FIELDS  */
        private string _Code;
        private string _Name;
        private string _OID;
        public long ID { get; set; }

        public string Action { get; set; }
        /*  COMMANDS  */
        public long? insurerid { get; set; }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }

        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();

        /// <summary>
        /// Конструктор
        /// </summary>
        public DepartmentsEditFrmViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                // Action is still null in a new instance, so the mode is always copied from
                // FormsOptions.Action here.
                if (Action == null || string.IsNullOrEmpty(FormsOptions.Action))
                {
                    Action = FormsOptions.Action;
                }

                // Регистрируем обработчики команд.
                SaveBtn = ReactiveCommand.Create(SaveBtn_Click);

                if (Action == "edit")
                {
                    EditBtn();
                }
                
            }
            catch (Exception ex) { log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public void EditBtn()
        {
            try
            {
                long Id = Transport.ID;
                // A missing department leaves Code, Name and OID empty.
                Department dep = new pu6Entities().Department.Where(x => x.ID == Id).FirstOrDefault(); ;
                if (dep != null)
                {
                    this.Code = dep.Code;
                    this.Name = dep.Name;
                    this.OID = dep.OID;
                }
            }
            catch (Exception ex) { log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public Action CloseAction { get; set; }

        public void SaveBtn_Click()
        {
            try
            {
                if (Action == "add")
                {
                    ID = Transport.ID;
                    // Example: Transport.ID 0 gives ParentID null, so the new department becomes a
                    // root of the tree; Transport.ID 5 makes it a child of department 5.
                    if (ID == 0)
                    {
                        insurerid = null;
                    }
                    else
                    if (ID != 0)
                    {
                        insurerid = ID;
                    }
                    // InsurerID ties the row to the insurer whose tree DepartmentsFrmViewModel
                    // loads.
                    Department dep = new Department() { InsurerID = PU.Classes.Options.InsID, ParentID = insurerid, Name = Name, Code = Code, OID = OID };
                    db.Department.Add(dep);
                    // Errors from this save are logged and the dialog stays open.
                    try
                    {
                        db.SaveChanges();
                    }
                    catch (Exception ex)
                    {
                        // Detaches the unsaved department so a repeated click inserts only one new
                        // row.
                        db.Department.Remove(dep);
                        log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
                        return;
                    }
                }
                else if (Action == "edit")
                {
                    long Id = Transport.ID;
                    // The row is loaded through a new context that tracks it, so SaveChanges on
                    // that same context writes the three changed fields.
                    pu6Entities pu6context = new pu6Entities();
                    Department department = pu6context.Department.Where(x => x.ID == Id).FirstOrDefault();
                    if (department != null)
                    {
                        department.Code = Code;
                        department.Name = Name;
                        department.OID = OID;
                        pu6context.SaveChanges();
                    }
                }
                
                // Also reached when Action is neither "add" nor "edit", and in edit mode when the
                // department was not found, so the dialog closes without any write.
                CloseAction.Invoke();
            }
            catch (Exception ex) { log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public string Code
        {
            get => _Code;
            set
            {
                _Code = value;
                OnPropertyChanged("Code");
            }
        }
        public string Name
        {
            get => _Name;
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        public string OID
        {
            get => _OID;
            set
            {
                _OID = value;
                OnPropertyChanged("OID");
            }
        }
    }
}
