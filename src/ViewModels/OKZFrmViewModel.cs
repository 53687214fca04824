/*
 * Lets the user pick an OKZ classifier entry from a tree and narrow that tree by name. The
 * hierarchy comes only from the Code strings: length-1 codes are roots, and a node's children are
 * the codes that start with its code and are exactly one character longer. CreateTree builds the
 * full tree into Nodes at construction, and FilteredNodes starts as a copy of it. FilterNodes
 * replaces FilteredNodes with a pruned tree each time SearchText changes. Choosing a node writes
 * Code.CheckNumber into Transport.NameID and closes through CloseAction, which the owner must set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System.Reactive;
using Avalonia.Controls;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.IO;
namespace PU.ViewModels
{
    public class OKZFrmViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        /// <summary>
        /// Shared by CreateTree and FilterNodes; each of those calls queries the OKZ table again
        /// through it.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        private Window _mainWindow;
        public long id { get; set; }
        public string Action { get; set; }
        public Action CloseAction { get; set; }
        public ReactiveCommand<Unit, Unit> SlcBtn { get; }
        public ReactiveCommand<Unit, Unit> Sync { get; }
        public ReactiveCommand<Unit, Unit> SearchCommand { get; }
        public ReactiveCommand<Unit, Unit> ClearSearchCommand { get; }

        public ObservableCollection<Node_OKZ> Nodes { get; }
        private string _searchText;
        private ObservableCollection<Node_OKZ> _filteredNodes;
        private List<Node_OKZ> _allNodes = new();

        private string path = "";
        private bool synchResult = true;


        public OKZFrmViewModel(Window mainWindow)
        {
            try
            {
                // Инициализация прочих вещей
                this._mainWindow = mainWindow;
                this._dialogService = new DialogService();
                SlcBtn = ReactiveCommand.Create(SlcBtn_Click);
                Sync = ReactiveCommand.Create(synchBtn_Click);
                // Runs the same filter that the SearchText setter already runs on every change.
                SearchCommand = ReactiveCommand.Create(() => { FilterNodes(); });
                ClearSearchCommand = ReactiveCommand.Create(ClearSearch);

                Nodes = new ObservableCollection<Node_OKZ>();
                CreateTree();
                // A new list holding the same root node objects as Nodes, so the unfiltered view
                // and Nodes share their nodes and IsExpanded state.
                FilteredNodes = new ObservableCollection<Node_OKZ>(Nodes);

                //--------------
                if (IsMainWindow.isMainWindow)
                {
                    visible = false;
                    visible2 = true;
                }
                else if (!IsMainWindow.isMainWindow)
                {
                    visible = true;
                    visible2 = false;
                }
            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }
        }

        private bool _visible = true;
        public bool visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                OnPropertyChanged("visible");
            }
        }
        private bool _visible2 = true;
        public bool visible2
        {
            get { return _visible2; }
            set
            {
                _visible2 = value;
                OnPropertyChanged("visible2");
            }
        }
        /// <summary>
        /// Example: Code "213" with CheckNumber "5" gives "213.5". With no selection
        /// Transport.NameID keeps its previous value, but the window still closes. CloseAction must
        /// be assigned before this runs, otherwise Invoke throws and the exception is only logged.
        /// </summary>
        public void SlcBtn_Click()
        {
            try
            { 
                if (SelectedNodes != null) Transport.NameID = SelectedNodes.Code+"."+ SelectedNodes.CheckNumber; 

                CloseAction.Invoke();
            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }
        }

        private void synchBtn_Click()
        {
            try
            {
                // The path is rebuilt on every click from the application base directory, and the
                // sync step runs only when that file exists.
                path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Base_emp", "pu6_emp.db3");
                if (System.IO.File.Exists(path)) synchronization();
            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }
        }
        
        private void synchronization()
        {
        }




        public void CreateTree()
        {
            try
            {
                // Cleared first so a repeated call rebuilds the tree instead of appending to it.
                Nodes.Clear();

                // Предполагаем, что у нас есть список всех департаментов из базы данных
                List<OKZ> allDepartments = db.OKZ.ToList();

                // Создаем верхние узлы с заголовком "1", "2", "3", "4", "5", "6", "7", "8" и "9"
                if (allDepartments != null)
                {
                    // One pass per distinct first character. The inner filter keeps only the
                    // length-1 code equal to that character, so each root is added once, and codes
                    // whose length-1 root is absent from the table stay out of the tree. An empty
                    // Code makes Substring throw; that is logged, and Nodes keeps the roots added
                    // so far.
                    foreach (var rootPrefix in allDepartments.Select(d => d.Code.Substring(0, 1)).Distinct())
                    {
                        foreach (var childDepartment in allDepartments.Where(d => (d.Code.Length == 1) && (d.Code.StartsWith(rootPrefix))).ToList())
                        {
                            Node_OKZ parentNode = CreateNodeHierarchy(childDepartment, allDepartments);
                            Nodes.Add(parentNode);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }
        }

        /// <summary>
        /// Builds a node and, recursively, its descendants one code character deeper at each level.
        /// Example: under "2" it takes "21" and "22" but not "213", which is attached under "21".
        /// Each level rescans the whole list.
        /// </summary>
        private Node_OKZ CreateNodeHierarchy(OKZ parentDepartment, List<OKZ> allDepartments)
        {
            Node_OKZ parentNode = new Node_OKZ(parentDepartment.Code, parentDepartment.CheckNumber.ToString(), parentDepartment.Name);


            foreach (var childDepartment in allDepartments.Where(d => d.Code.StartsWith(parentDepartment.Code) && d.Code.Length == parentDepartment.Code.Length + 1).ToList())
            {
                parentNode.SubNodes.Add(CreateNodeHierarchy(childDepartment, allDepartments));
            }

            return parentNode;
        }


        private Node_OKZ _SelectedNodes;
        public Node_OKZ SelectedNodes
        {
            get { return _SelectedNodes; }
            set
            {
                _SelectedNodes = value;
                OnPropertyChanged("SelectedNodes");
            }
        }





        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
                FilterNodes();
            }
        }

        /// <summary>
        /// Never returns null: if nothing has been assigned yet, the first read builds a copy of
        /// Nodes.
        /// </summary>
        public ObservableCollection<Node_OKZ> FilteredNodes
        {
            get => _filteredNodes ?? (_filteredNodes = new ObservableCollection<Node_OKZ>(Nodes));
            set
            {
                _filteredNodes = value;
                OnPropertyChanged("FilteredNodes");
            }
        }

        private void ClearSearch()
        {
            // Setting SearchText to an empty string already runs FilterNodes, which restores the
            // full tree.
            SearchText = "";
            FilteredNodes = new ObservableCollection<Node_OKZ>(Nodes);
        }

        // фильтрация древовидной структуры по элементу "Name" 
        // с отображением родительских узлов и дочерних узлов, которые содержат это значение
        private void FilterNodes()
        {
            try
            {
                // Blank or whitespace-only text shows the unfiltered roots again.
                if (string.IsNullOrWhiteSpace(SearchText))
                {
                    FilteredNodes = new ObservableCollection<Node_OKZ>(Nodes);
                    return;
                }
                // Both sides are lowered with the current culture, so the match ignores case; a
                // null Name throws, the error is logged and FilteredNodes stays as it was.
                var searchTerm = SearchText.ToLower();

                List<OKZ> allDepartments = db.OKZ.ToList();

                var matchingOkz = allDepartments.Where(o => o.Name.ToLower().Contains(searchTerm)).ToList();
                
                var filteredNodes = new ObservableCollection<Node_OKZ>();

                // Only roots whose first character begins some matching code are walked, and each
                // one builds a fresh pruned hierarchy. Example: if only "213" matches, the result
                // is "2" > "21" > "213", with "2" and "21" expanded.
                foreach (var rootPrefix in matchingOkz.Select(d => d.Code.Substring(0, 1)).Distinct())
                {
                    foreach (var childDepartment in allDepartments.Where(d => (d.Code.Length == 1) && (d.Code.StartsWith(rootPrefix))).ToList())
                    {
                        Node_OKZ parentNode = CreateFilteredNodeHierarchy(childDepartment, allDepartments, matchingOkz);
                        if (parentNode != null) filteredNodes.Add(parentNode);
                    }
                }

                // Matches the root walk could not reach, such as "351" when "3" exists but "35"
                // does not, are added as flat top-level nodes so no match is dropped.
                foreach (var okz in matchingOkz)
                {
                    if (!NodeExistsInTree(filteredNodes, okz.Code))
                    {
                        var newNode = new Node_OKZ(okz.Code, okz.CheckNumber.ToString(), okz.Name);
                        filteredNodes.Add(newNode);
                    }
                }

                FilteredNodes = filteredNodes;
            }
            catch (Exception exc)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + exc.Message);
            }
        }
        /// <summary>
        /// Returns null when neither this entry nor any descendant matches. A matching entry keeps
        /// only its matching descendants, and any node that keeps a child is expanded. The nodes
        /// are new objects, so expanding them leaves Nodes untouched.
        /// </summary>
        private Node_OKZ CreateFilteredNodeHierarchy(OKZ parentDepartment, List<OKZ> allDepartments, List<OKZ> matchingOkz)
        {
            var parentMatches = matchingOkz.Any(m => m.Code == parentDepartment.Code);

            Node_OKZ parentNode = new Node_OKZ(parentDepartment.Code, parentDepartment.CheckNumber.ToString(), 
                                               parentDepartment.Name);

            foreach (var childDepartment in allDepartments.Where(d => d.Code.StartsWith(parentDepartment.Code) && d.Code.Length == parentDepartment.Code.Length + 1).ToList())
            {
                var filteredChild = CreateFilteredNodeHierarchy(childDepartment, allDepartments, matchingOkz);
                if (filteredChild != null)
                {
                    parentNode.SubNodes.Add(filteredChild);
                    parentNode.IsExpanded = true;
                }
            }

            return (parentMatches || parentNode.SubNodes.Count > 0) ? parentNode : null;
        }

        // Метод для проверки существования узла в текущем дереве
        private bool NodeExistsInTree(ObservableCollection<Node_OKZ> tree, string code)
        {
            // Depth-first search through every level for an exact Code match.
            foreach (var node in tree)
            {
                if (node.Code == code || NodeExistsInTree(node.SubNodes, code))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Tree item for one OKZ entry. Its builder fills SubNodes after construction, and IsExpanded
    /// raises a change notification so a bound tree can follow it.
    /// </summary>
    public class Node_OKZ : INotifyPropertyChanged
    {
        public string Title { get; set; }  // Полное название: Code.CheckNumber-Title
        public long ID { get; set; }
        public string CheckNumber { get; set; }
        public string Code { get; set; }

        public Node_OKZ(string code, string checkNumber, string title)
        {
            Code = code;
            CheckNumber = checkNumber;
            Title = code + "." + checkNumber + "-" + title;
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }


        public ObservableCollection<Node_OKZ> SubNodes { get; } = new ObservableCollection<Node_OKZ>();



        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
