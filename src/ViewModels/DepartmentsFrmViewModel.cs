/*
 * Shows the current insurer's departments as a tree and lets the user select, add, edit or delete
 * them. CreateTree loads all departments of Options.InsID in one untracked query and builds Node
 * objects recursively, starting from rows whose ParentID is null. Add and edit pass the target id
 * and mode to the edit dialog through the static Transport.ID and FormsOptions.Action, and hand
 * over CreateTree as the callback that rebuilds the tree. Delete removes the selected department
 * with its whole subtree. Select writes the chosen id into shared static fields and closes through
 * CloseAction, which the view must set.
 */
using Microsoft.EntityFrameworkCore;
using PU.Models;
using PU.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using ReactiveUI;
using System.Runtime.CompilerServices;
using PU.Classes;
using PU.Views;

namespace PU.ViewModels
{
    public class DepartmentsFrmViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;
        private Node _SelectedNodes;

        public ObservableCollection<Node> Nodes { get; }
        /*  COMMANDS  */
        public ReactiveCommand<Unit, Unit> selectBtn { get; }

        public ReactiveCommand<Unit, Unit> AddBtn { get; }

        public ReactiveCommand<Unit, Unit> EditBtn { get; }

        public ReactiveCommand<Unit, Unit> DelBtn { get; }


        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        private bool _isSelectBtn = true;

        /// <summary>
        /// Конструктор
        /// </summary>
        public DepartmentsFrmViewModel(Avalonia.Controls.Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                // Регистрируем обработчики команд.
                selectBtn = ReactiveCommand.Create(selectBtn_Click);
                AddBtn = ReactiveCommand.Create(AddBtn_Click);
                EditBtn = ReactiveCommand.Create(EditBtn_Click);
                DelBtn = ReactiveCommand.Create(DelBtn_Click);

                // The select button is hidden only when the form is opened from the main window
                // but not from the staff screen; in every other combination it is shown.
                if (IsMainWindow.isMainWindow && IsMainWindow.fromStaff)
                {
                    isSelectBtn = true;
                }
                else if(IsMainWindow.isMainWindow)
                {
                    isSelectBtn = false;
                }
                else
                {
                    isSelectBtn = true;
                }

                // Must exist before CreateTree, which clears and refills it.
                Nodes = new ObservableCollection<Node>();

                CreateTree();

            }
            catch (Exception ex) { log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public void CreateTree()
        {
            try
            {
                Nodes.Clear();
                // AsNoTracking fits because the rows are only read to build nodes; editing and
                // deleting go through other contexts.
                var departments = db.Department.AsNoTracking().Where(x => x.InsurerID == PU.Classes.Options.InsID).ToList();
                // Only rows reachable from a root are shown; a department whose ParentID points
                // outside this insurer's list, or into a ParentID cycle, never appears.
                var rootDepartments = departments.Where(x => x.ParentID == null).ToList();
                foreach (var rootDep in rootDepartments)
                {
                    Nodes.Add(CreateNodeHierarchy(rootDep, departments));
                }
            }
            catch (Exception ex) { log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public Node SelectedNodes
        {
            get => _SelectedNodes;
            set
            {
                _SelectedNodes = value;
                OnPropertyChanged("SelectedNodes");
            }
        }

        public Action CloseAction { get; set; }

        public void selectBtn_Click()
        {
            // ID 0 is treated as no real selection.
            if (SelectedNodes != null && SelectedNodes.ID != 0)
            {
                // Records the choice in three shared places at once: the selected id in
                // Zp_EDit_ID.DepartmentsFrm and Transport.ID, and the isSaveBtn flag.
                Zp_EDit_ID.DepartmentsFrm = SelectedNodes.ID;
                PU.Classes.Transport.ID = SelectedNodes.ID;
                FormsOptions.isSaveBtn = true;
                CloseAction.Invoke();
            }
            else
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Необходимо создать или выбрать страхователя!", "Ok");
            }
        }

        public void AddBtn_Click()
        {
            if (SelectedNodes != null)
            {
                // With a selected node, the new department becomes its child; both branches
                // require a nonzero Options.InsID.
                if (PU.Classes.Options.InsID != 0)
                {
                    PU.Classes.Transport.ID = SelectedNodes.ID;
                    FormsOptions.Action = "add";
                    _dialogService.ShowDialog_DepartmentsEdit(_mainWindow, CreateTree);
                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Необходимо создать или выбрать страхователя!", "Ok");
                }
            }
            else
            {
                if (PU.Classes.Options.InsID != 0)
                {
                    // With no selection, Transport.ID 0 tells the edit dialog to create a
                    // top-level department.
                    PU.Classes.Transport.ID = 0;
                    FormsOptions.Action = "add";
                    _dialogService.ShowDialog_DepartmentsEdit(_mainWindow, CreateTree);
                }
                else
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Необходимо создать или выбрать страхователя!", "Ok");
                }
            }
        }

        public void EditBtn_Click()
        {
            if (SelectedNodes == null)
            {
                return;
            }
            PU.Classes.Transport.ID = SelectedNodes.ID;
            FormsOptions.Action = "edit";
            _dialogService.ShowDialog_DepartmentsEdit(_mainWindow, CreateTree);
        }

        /// <summary>
        /// Deletes the selected department with its sub-departments; their staff lose the link.
        /// </summary>
        public void DelBtn_Click()
        {
            if (SelectedNodes == null) return;
            try
            {
                var ids = new List<long>();
                // Collects ids depth-first from the displayed tree. Example: selecting 3 with
                // children 7 and 8, where 8 has child 9, gives 3, 7, 8, 9.
                void Collect(Node n) { ids.Add(n.ID); foreach (var c in n.SubNodes) Collect(c); }
                Collect(SelectedNodes);
                using (var ctx = new pu6Entities())
                {
                    // Unlinks every staff member of the collected departments first, so the staff
                    // rows stay and are updated in the same SaveChanges that deletes the
                    // departments.
                    foreach (var s in ctx.Staff.Where(x => x.DepartmentID != null && ids.Contains(x.DepartmentID.Value)))
                        s.DepartmentID = null;
                    ctx.Department.RemoveRange(ctx.Department.Where(x => ids.Contains(x.ID)));
                    ctx.SaveChanges();
                }
                // Rebuilds the tree only after a successful delete; on failure the tree keeps its
                // old nodes.
                CreateTree();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При удалении данных произошла ошибка! " + ex.Message, "Ok");
            }
        }

        public bool isSelectBtn
        {
            get => _isSelectBtn;
            set
            {
                _isSelectBtn = value;
                OnPropertyChanged("isSelectBtn");
            }
        }

        private Node CreateNodeHierarchy(Department parentDepartment, List<Department> allDepartments)
        {
            // Recursive builder; each call scans the whole list for children, so the work grows
            // with the square of the department count.
            Node result = new Node(parentDepartment.ID, parentDepartment.Name);
            foreach (var department in allDepartments.Where(x => x.ParentID == parentDepartment.ID).ToList())
            {
                result.SubNodes.Add(CreateNodeHierarchy(department, allDepartments));
            }
            return result;
        }
    }

    /// <summary>
    /// словарь для DetartmentFrmViewModel
    /// </summary>
    public class Node
    {
        /// <summary>
        /// Plain tree node holding only the department id and title; CreateNodeHierarchy fills
        /// SubNodes.
        /// </summary>
        public Node(long id, string title)
        {
            Title = title;
            ID = id;
        }
        public string Title { get; set; }
        public long ID { get; set; }
        public ObservableCollection<Node> SubNodes { get; } = new ObservableCollection<Node>();
    }
}
