/*
 * Avalonia calls Match to decide whether this template applies and then Build to create the
 * control, finding the view type by rewriting the view model's full type name.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using PU.ViewModels;

namespace PU
{
    /// <summary>
    /// Finds the view of a view model shown as content: PU.ViewModels.XViewModel → PU.Views.X.
    /// </summary>
    public class ViewLocator : IDataTemplate
    {
        public Control Build(object data)
        {
            // For PU.ViewModels.BackupRestoreDBViewModel the name becomes
            // PU.Views.BackupRestoreDBViewModel, and the suffix is then cut to give
            // PU.Views.BackupRestoreDB.
            var name = data.GetType().FullName.Replace(".ViewModels.", ".Views.");
            if (name.EndsWith("ViewModel"))
                name = name.Substring(0, name.Length - "ViewModel".Length);
            var type = Type.GetType(name);
            if (type != null)
                return (Control)Activator.CreateInstance(type);
            return new TextBlock { Text = "Not Found: " + name };
        }

        public bool Match(object data)
        {
            return data is ViewModelBase;
        }
    }
}
