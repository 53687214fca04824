/*
 * Runs one SQL command typed into the window against the application's database through Entity
 * Framework Core and writes the outcome back to a bound text field. Sql_Btn calls Sql_Btn_Click,
 * which passes radTextBoxSQL unchanged to ExecuteSqlRaw and shows either a success line or the
 * exception message, which is also logged.
 */
using Avalonia.Controls;
using Microsoft.EntityFrameworkCore;
using PU.Services;
using ReactiveUI;
using System;
using System.ComponentModel;
using System.Reactive;
using System.Reflection;

namespace PU.ViewModels
{
    public class FormSQLScriptViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// One context lives as long as the form and is reused by every run.
        /// </summary>
        Models.pu6Entities db = new Models.pu6Entities();
        private IDialogService _dialogService;
        private Window _mainWindow;

        private string _radTextBoxSQL;
        private string _radTextBoxResult;

        Logging log = new Logging();
        public FormSQLScriptViewModel(Window mainWindow)
        {
            _mainWindow = mainWindow;
            _dialogService = new DialogService();
            Sql_Btn = ReactiveCommand.Create(Sql_Btn_Click);
        }


        public ReactiveCommand<Unit, Unit> Sql_Btn { get; }
        public void Sql_Btn_Click()
        {
            radTextBoxResult = "";
            try
            {
                // ExecuteSqlRaw returns only an affected-row count, which is discarded, so a query
                // that selects rows shows just the success text.
                db.Database.ExecuteSqlRaw(radTextBoxSQL);
                radTextBoxResult = "Команда успешно выполнена!!";
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
                radTextBoxResult = ex.Message;
            }

        }



        public string radTextBoxSQL
        {
            get => _radTextBoxSQL;
            set
            {
                _radTextBoxSQL = value;
                OnPropertyChanged("radTextBoxSQL");
            }
        }


        public string radTextBoxResult
        {
            get => _radTextBoxResult;
            set
            {
                _radTextBoxResult = value;
                OnPropertyChanged("radTextBoxResult");
            }
        }






    }
}
