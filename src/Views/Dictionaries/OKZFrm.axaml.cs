/*
 * Shows the OKZ tree in a window and expands every node once the window opens. The constructor
 * loads the XAML and binds a new OKZFrmViewModel. It supplies a close action if the view model has
 * none and hooks Opened to start expansion. Expansion first opens the containers of the root nodes
 * in FilteredNodes. Then, at Background priority, it recursively opens the direct child containers
 * under each root. Containers are found by scanning logical descendants for a TreeViewItem whose
 * DataContext is the matching Node_OKZ, and any exception during expansion is ignored.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using PU.ViewModels;

namespace PU.Views.Dictionaries
{
    public class OKZFrm : Window
    {
        /// <summary>
        /// Set by InitializeComponent from the control named "OKZTreeView", so it is null if the
        /// markup has no control with that name.
        /// </summary>
        internal TreeView OKZTreeView;

        public OKZFrm()
        {
            InitializeComponent();

            var viewModel = new OKZFrmViewModel(this);
            DataContext = viewModel;

            // Устанавливаем действие закрытия
            if (viewModel.CloseAction == null)
            {
                // Assigned only when the view model left CloseAction null, so an action the view
                // model set itself is kept.
                viewModel.CloseAction = () => this.Close();
            }
            // После открытия окна вызываем ExpandAllNodes
            this.Opened += (s, e) =>
            {
                // Expansion waits for Opened because containers are only searched for among the
                // tree's existing logical descendants.
                ExpandAllNodes();
            };
        }

        // Метод для раскрытия всех узлов TreeView
        private void ExpandAllNodes()
        {
            var treeView = this.FindControl<TreeView>("OKZTreeView");
            if (treeView != null)
            {
                ExpandAllNodesRecursive(treeView);
            }
        }

        // Рекурсивное раскрытие узлов
        private void ExpandAllNodesRecursive(TreeView treeView)
        {
            try
            {
                var vm = DataContext as OKZFrmViewModel;
                if (vm?.FilteredNodes != null)
                {
                    // Сначала раскрываем корневые узлы
                    foreach (var node in vm.FilteredNodes)
                    {
                        var container = GetContainerFromNode(treeView, node);
                        if (container != null)
                        {
                            // Expanding the roots here lets their child containers be created
                            // before the posted pass below looks for them.
                            container.IsExpanded = true;
                        }
                    }

                    // Затем асинхронно обрабатываем дочерние узлы
                    Dispatcher.UIThread.Post(() =>
                    {
                        // Queued at Background priority so it runs after the root expansions were
                        // processed. Each root's container is searched for again rather than
                        // reused from the loop above.
                        foreach (var node in vm.FilteredNodes)
                        {
                            var container = GetContainerFromNode(treeView, node);
                            if (container != null && HasSubNodes(container))
                            {
                                ExpandChildren(container, treeView);
                            }
                        }
                    }, DispatcherPriority.Background);
                }
            }
            catch
            {
                // Игнорируем ошибки
            }
        }

        // Получение контейнера узла по ViewModel
        private TreeViewItem GetContainerFromNode(TreeView treeView, Node_OKZ node)
        {
            foreach (var item in GetTreeViewItems(treeView))
            {
                // Compares the DataContext with the node using ==, so the first container bound to
                // that node is returned. Every call scans the whole tree.
                if (item.DataContext == node)
                    return item;
            }
            return null;
        }

        // Получение всех TreeViewItem в дереве
        private IEnumerable<TreeViewItem> GetTreeViewItems(TreeView treeView)
        {
            foreach (var descendant in treeView.GetLogicalDescendants())
            {
                if (descendant is TreeViewItem item)
                    yield return item;
            }
        }

        // Проверка наличия дочерних узлов
        private bool HasSubNodes(TreeViewItem item)
        {
            // A DataContext that is not a Node_OKZ gives null, and null > 0 is false, so such an
            // item counts as childless.
            return (item.DataContext as Node_OKZ)?.SubNodes.Count > 0;
        }

        // Рекурсивное раскрытие дочерних узлов
        private void ExpandChildren(TreeViewItem parentItem, TreeView treeView)
        {
            try
            {
                var parentNode = parentItem.DataContext as Node_OKZ;
                if (parentNode?.SubNodes == null) return;

                // GetLogicalDescendants returns items at every depth, so GetChildContainers keeps
                // only the items whose node is in this parent's SubNodes.
                var childContainers = GetChildContainers(parentItem);

                foreach (var child in childContainers)
                {
                    child.IsExpanded = true;
                    // Recursion goes one level per call and reaches only containers that exist
                    // when the call runs.
                    ExpandChildren(child, treeView);
                }
            }
            catch
            {
                // Игнорируем ошибки
            }
        }

        // Получение только дочерних контейнеров
        private IEnumerable<TreeViewItem> GetChildContainers(TreeViewItem parentItem)
        {
            foreach (var descendant in parentItem.GetLogicalDescendants())
            {
                if (descendant is TreeViewItem childItem && IsDirectChild(parentItem, childItem))
                    yield return childItem;
            }
        }

        // Проверка, является ли контейнер дочерним
        private bool IsDirectChild(TreeViewItem parent, TreeViewItem child)
        {
            var parentNode = parent.DataContext as Node_OKZ;
            var childNode = child.DataContext as Node_OKZ;

            if (parentNode?.SubNodes != null)
            {
                foreach (Node_OKZ subNode in parentNode.SubNodes)
                {
                    if (subNode == childNode)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With loadXaml false, the markup is not loaded and the field is filled only if the
        /// control already exists.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
            OKZTreeView = this.FindControl<TreeView>("OKZTreeView");
        }
    }
}
