/*
 * Backs the dialog for adding or editing one dictionary category. The constructor takes the mode
 * ("edit", or anything else for add) and in edit mode copies id, code, name and full code from the
 * grid row into the bound properties. saveBtn either updates the stored row with that id or
 * inserts a new one through this view model's own pu6Entities context, then calls CloseAction. The
 * view must assign CloseAction before either command runs. Errors are logged, and save errors are
 * also shown with the full exception text.
 */
using PU.Classes;
using PU.Models;
using PU.Services;
using PU.Views;
using ReactiveUI;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PU.ViewModels
{
    public class CategoryEditViewModel : ViewModelBase
    {
        IDialogService _dialogService;
        PU.Services.Logging log = new PU.Services.Logging();
        pu6Entities db = new pu6Entities();

        private Avalonia.Controls.Window _mainWindow;
        public Action CloseAction { get; set; }

        private string _codeTextBox;
        private string _nameTextBox;
        private string _codeFullTextBox;
        public string action { get; set; }
        public long id { get; set; }

        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> cancelBtn { get; }


        /// <summary>
        /// конструктор
        /// </summary>
        public CategoryEditViewModel(Avalonia.Controls.Window mainWindow, string act = "", CategoryFrmViewModel.DataGridItemModel item = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                // Регистрируем обработчики команд.
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                cancelBtn = ReactiveCommand.Create(cancelBtn_Click);

                action = act;

                if (action == "edit")
                {
                    // In edit mode with a null item, id stays 0 and the fields stay empty.
                    if (item != null)
                    {
                        id = item.ID;
                        codeTextBox = item.Code;
                        nameTextBox = item.Category;
                        // The grid's Number column is what the model stores as CodeFull.
                        codeFullTextBox = item.Number;
                    }
                }

            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /*  КОМАНДЫ  */

        public void saveBtn_Click()
        {
            try
            {
                PU.Models.DictionaryCategory category = new DictionaryCategory { Code = codeTextBox, CodeFull = codeFullTextBox, Name = nameTextBox };
                if (action == "edit")
                {
                    // FirstOrDefault returns null when no row has this id; the next line then
                    // throws, the error dialog is shown and the window stays open.
                    PU.Models.DictionaryCategory catR = db.DictionaryCategory.Where(x => x.ID == id).FirstOrDefault();
                    catR.Code = category.Code;
                    catR.CodeFull = category.CodeFull;
                    catR.Name = category.Name;
                    db.SaveChanges();
                    // The window closes only after SaveChanges succeeds.
                    CloseAction.Invoke();
                }
                else
                {
                    db.DictionaryCategory.Add(category);
                    try
                    {
                        db.SaveChanges();
                    }
                    catch
                    {
                        // Removes the failed entity from the context so that a second click on
                        // Save does not try to insert it twice; the rethrow lets the outer catch
                        // report the error.
                        db.DictionaryCategory.Remove(category);
                        throw;
                    }
                    CloseAction.Invoke();
                }

            }
            catch (Exception ex)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "При сохранении данных произошла ошибка!", ex.ToString(), "Ok");
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void cancelBtn_Click()
        {
            // Closes without saving; nothing was added to the context, so nothing is written.
            CloseAction.Invoke();
        }

        /*  PROPERTYS  */
        public string codeTextBox
        {
            get => _codeTextBox;
            set
            {
                _codeTextBox = value;
                OnPropertyChanged("codeTextBox");
            }
        }

        public string nameTextBox
        {
            get => _nameTextBox;
            set
            {
                _nameTextBox = value;
                OnPropertyChanged("nameTextBox");
            }
        }

        public string codeFullTextBox
        {
            get => _codeFullTextBox;
            set
            {
                _codeFullTextBox = value;
                OnPropertyChanged("codeFullTextBox");
            }
        }

    }
}
