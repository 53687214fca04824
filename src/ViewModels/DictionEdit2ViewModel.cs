/*
 * Edits or creates one Code/Name record in one of seven lookup dictionaries, chosen by the shared
 * `Classes.FormsOptions.DictionarieAction` value. The constructor loads the record whose ID is in
 * `Classes.Transport.ID` into the matching entity field and the two text-box properties, then
 * resets that shared ID to 0. `saveBtn_Click` writes the text boxes back into the loaded entity,
 * or adds a new entity when none was found, commits through the same data context and closes the
 * window. `cancelBtn_Click` only calls the opener-supplied `CloseAction`.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Selection;
using Avalonia.Input;
using PU.Models;
using PU.Services;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;

namespace PU.ViewModels
{
    public class DictionEdit2ViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        public long id { get; set; }
        public string Action { get; set; }

        public Action CloseAction { get; set; }

        private Diction2ViewModel.DataGridItemModel LoadItem { get; set; }

        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public ReactiveCommand<Unit, Unit> cancelBtn { get; }
       
        /// <summary>
        /// The entity loaded in the constructor stays tracked by this context, so changing its
        /// properties in `saveBtn_Click` is enough for `SaveChanges` to update it.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Services.Logging log = new Services.Logging();
        /// <summary>
        /// Only the field that matches `DictName` is ever set; the others stay null.
        /// </summary>
        public DictionaryOrgType dictionaryOrgType { get; set; }
        public DictionaryPost dictionaryPost { get; set; }
        public DictionaryZvUch dictionaryZvUch { get; set; }
        public DictionaryCategoryIP dictionaryCategoryIP { get; set; }
        public DictionaryZvPoch dictionaryZvPoch { get; set; }
        public Countries countries { get; set; }
        public DictionaryStatusZL dictionaryStatusZL { get; set; }

        public string DictName { get; set; }
        string _codeTextBox;
        string _nameTextBox;
        /// <summary>
        /// The `action` and `item` arguments are only stored. The record to edit comes from the
        /// shared `Transport.ID`, not from `item`.
        /// </summary>
        public DictionEdit2ViewModel(Window mainWindow, string action = "", Diction2ViewModel.DataGridItemModel item = null)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                saveBtn = ReactiveCommand.Create(saveBtn_Click);
                cancelBtn = ReactiveCommand.Create(cancelBtn_Click);
                Action = action;
                LoadItem = item;
                DictName = Classes.FormsOptions.DictionarieAction;

                // A name that matches none of the cases loads nothing, so both text boxes stay
                // empty.
                switch (DictName)
                {
                    case "DictionaryOrgType":
                        // `FirstOrDefault` gives null when no row has the ID (for example 0 for a
                        // new entry). The field stays null, and saving will then insert a new row.
                        dictionaryOrgType = db.DictionaryOrgType.Where(x => x.ID == Classes.Transport.ID).FirstOrDefault();
                        if (dictionaryOrgType != null)
                        {
                            codeTextBox = dictionaryOrgType.Code;
                            nameTextBox = dictionaryOrgType.Name;
                        }
                        break;
                    case "DictionaryPost":
                        dictionaryPost = db.DictionaryPost.Where(x => x.ID == Classes.Transport.ID).FirstOrDefault();
                        if (dictionaryPost != null)
                        {
                            codeTextBox = dictionaryPost.Code;
                            nameTextBox = dictionaryPost.Name;
                        }
                        break;
                    case "DictionaryZvUch":
                        dictionaryZvUch = db.DictionaryZvUch.Where(x => x.ID == Classes.Transport.ID).FirstOrDefault();
                        if (dictionaryZvUch != null)
                        {
                            codeTextBox = dictionaryZvUch.Code;
                            nameTextBox = dictionaryZvUch.Name;
                        }
                        break;
                    case "DictionaryCategoryIP":
                        dictionaryCategoryIP = db.DictionaryCategoryIP.Where(x => x.ID == Classes.Transport.ID).FirstOrDefault();
                        if (dictionaryCategoryIP != null)
                        {
                            codeTextBox = dictionaryCategoryIP.Code;
                            nameTextBox = dictionaryCategoryIP.Name;
                        }
                        break;
                    case "DictionaryZvPoch":
                        dictionaryZvPoch = db.DictionaryZvPoch.Where(x => x.ID == Classes.Transport.ID).FirstOrDefault();
                        if (dictionaryZvPoch != null)
                        {
                            codeTextBox = dictionaryZvPoch.Code;
                            nameTextBox = dictionaryZvPoch.Name;
                        }
                        break;
                    case "Countries":
                        countries = db.Countries.Where(x => x.ID == Classes.Transport.ID).FirstOrDefault();
                        if (countries != null)
                        {
                            codeTextBox = countries.Code;
                            nameTextBox = countries.Name;
                        }
                        break;
                    case "DictionaryStatusZL":
                        dictionaryStatusZL = db.DictionaryStatusZL.Where(x => x.ID == Classes.Transport.ID).FirstOrDefault();
                        if (dictionaryStatusZL != null)
                        {
                            codeTextBox = dictionaryStatusZL.Code;
                            nameTextBox = dictionaryStatusZL.Name;
                        }
                        break;
                }
                // Clears the shared ID so the next dialog does not reuse it. If a lookup throws,
                // the exception skips this line and the ID is left as it was.
                Classes.Transport.ID = 0;
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        /// <summary>
        /// Picks the branch by the same `DictName` used in the constructor, so a save always
        /// targets the dictionary that was loaded.
        /// </summary>
        public void saveBtn_Click()
        {
            try
            {
                switch (DictName)
                {
                    case "DictionaryOrgType":
                        if (dictionaryOrgType != null)
                        {
                            dictionaryOrgType.Code = codeTextBox;
                            dictionaryOrgType.Name = nameTextBox;
                        }
                        else
                        {
                            // Only `Code` and `Name` are set on the new entity; the database or
                            // the model supplies any other values.
                            DictionaryOrgType Org = new DictionaryOrgType
                            {
                                Code = codeTextBox,
                                Name = nameTextBox
                            };
                            db.DictionaryOrgType.Add(Org);
                            // Keeping a reference to the added entity means that, if `SaveChanges`
                            // fails and the user saves again, this entity is updated instead of a
                            // second one being added.
                            dictionaryOrgType = Org;
                        }
                        break;
                    case "DictionaryPost":

                        if (dictionaryPost != null)
                        {
                            dictionaryPost.Code = codeTextBox;
                            dictionaryPost.Name = nameTextBox;
                        }
                        else
                        {
                            DictionaryPost Post = new DictionaryPost
                            {
                                Code = codeTextBox,
                                Name = nameTextBox
                            };
                            db.DictionaryPost.Add(Post);
                            dictionaryPost = Post;
                        }
                        break;
                    case "DictionaryZvUch":
                        if (dictionaryZvUch != null)
                        {
                            dictionaryZvUch.Code = codeTextBox;
                            dictionaryZvUch.Name = nameTextBox;
                        }
                        else
                        {
                            DictionaryZvUch DZvUch = new DictionaryZvUch
                            {
                                Code = codeTextBox,
                                Name = nameTextBox
                            };
                            db.DictionaryZvUch.Add(DZvUch);
                            dictionaryZvUch = DZvUch;
                        }
                        break;
                    case "DictionaryCategoryIP":
                        if (dictionaryCategoryIP != null)
                        {
                            dictionaryCategoryIP.Code = codeTextBox;
                            dictionaryCategoryIP.Name = nameTextBox;
                        }
                        else
                        {
                            DictionaryCategoryIP CatIP = new DictionaryCategoryIP
                            {
                                Code = codeTextBox,
                                Name = nameTextBox
                            };
                            db.DictionaryCategoryIP.Add(CatIP);
                            dictionaryCategoryIP = CatIP;
                        }
                        break;
                    case "DictionaryZvPoch":
                        if (dictionaryZvPoch != null)
                        {
                            dictionaryZvPoch.Code = codeTextBox;
                            dictionaryZvPoch.Name = nameTextBox;
                        }
                        else
                        {
                            DictionaryZvPoch ZvPoch = new DictionaryZvPoch
                            {
                                Code = codeTextBox,
                                Name = nameTextBox
                            };
                            db.DictionaryZvPoch.Add(ZvPoch);
                            dictionaryZvPoch = ZvPoch;
                        }
                        break;
                    case "Countries":
                        if (countries != null)
                        {
                            countries.Code = codeTextBox;
                            countries.Name = nameTextBox;
                        }
                        else
                        {
                            Countries Nation = new Countries
                            {
                                Code = codeTextBox,
                                Name = nameTextBox
                            };
                            db.Countries.Add(Nation);
                            countries = Nation;
                        }
                        break;
                    case "DictionaryStatusZL":
                        if (dictionaryStatusZL != null)
                        {
                            dictionaryStatusZL.Code = codeTextBox;
                            dictionaryStatusZL.Name = nameTextBox;
                        }
                        else
                        {
                            DictionaryStatusZL StatusZL = new DictionaryStatusZL
                            {
                                Code = codeTextBox,
                                Name = nameTextBox
                            };
                            db.DictionaryStatusZL.Add(StatusZL);
                            dictionaryStatusZL = StatusZL;
                        }
                        break;
                }

                // Commits every pending change in this context at once. When `DictName` matches no
                // case, nothing is pending and the window still closes.
                db.SaveChanges();

                // Closes the window passed to the constructor directly, unlike cancel, which goes
                // through `CloseAction`.
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                // On failure the window stays open, and the full exception text is shown to the
                // user as well as logged.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "При сохранении данных произошла ошибка!", ex.ToString(), "Ok");
            }
        }
        public void cancelBtn_Click()
        {
            // This call is not in a try block, so if `CloseAction` was never assigned, the
            // exception is not logged by this class.
            CloseAction();
        }

        /// <summary>
        /// Filled from the loaded record in the constructor and read by `saveBtn_Click`;
        /// `nameTextBox` works the same way.
        /// </summary>
        public string codeTextBox
        {
            get => _codeTextBox;
            set
            {
                _codeTextBox = value;
                OnPropertyChanged(nameof(codeTextBox));
            }
        }
        public string nameTextBox
        {
            get => _nameTextBox;
            set
            {
                _nameTextBox = value;
                OnPropertyChanged(nameof(nameTextBox));
            }
        }
    }

}
