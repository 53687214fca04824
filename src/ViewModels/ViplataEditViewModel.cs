/*
 * Backs a dialog that adds or edits one DictionaryViplati entry, with textCod, textName and
 * textRules mapped to Code, Name and CodeFull. The constructor loads the entry whose ID is in
 * Transport.ID into vip, through a context kept for the view model's life; when no entry matches,
 * Save inserts a new one instead. A successful save closes the window, while a failed one logs the
 * error, shows a message and leaves the window open.
 */
using System;
using System.Linq;
using System.Reactive;
using PU.Classes;
using PU.Models;
using PU.Services;
using ReactiveUI;

namespace PU.ViewModels
{
    public class ViplataEditViewModel : ViewModelBase
    {
        private IDialogService _dialogService;
        private Avalonia.Controls.Window _mainWindow;
        private string _textCod;
        private string _textName;
        private string _textRules;



        public Action CloseAction { get; set; }
        public string action { get; set; }

        public long id { get; set; }


        /// <summary>
        /// Kept for the view model's life, so vip stays tracked and edits to it are written by
        /// SaveChanges.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        public ReactiveCommand<Unit, Unit> saveBtn { get; }
        public DictionaryViplati vip { get; set; }

        Logging log = new Logging();

        public ViplataEditViewModel(Avalonia.Controls.Window mainWindow, string act = "",
        ViplatiFrmViewModel.DataGridItemModel item = null)
        {
try
{

            _mainWindow = mainWindow;
            _dialogService = new DialogService();

            saveBtn = ReactiveUI.ReactiveCommand.Create(saveBtn_Click);
            action = act;
            // Transport.ID must hold the entry's ID before construction; no match leaves vip null.
            vip = (from item1 in db.DictionaryViplati
                   where item1.ID == Transport.ID
                   select item1).FirstOrDefault();

            if (vip != null)
            {
                textCod = vip.Code;
                textName = vip.Name;
                textRules = vip.CodeFull;
            }
                }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" +
                System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }

        public void saveBtn_Click()
        {

            try
            {
                if (vip == null)
                {
                    DictionaryViplati DictionaryViplati = new DictionaryViplati()
                    {
                        Code = textCod,
                        Name = textName,
                        CodeFull = textRules
                    };
                    db.DictionaryViplati.Add(DictionaryViplati);
                    // A failed insert is removed from the long-lived context before the exception
                    // is rethrown. Otherwise it would stay pending, and a retried Save, which
                    // still sees vip null, would send it again alongside the new entry.
                    try
                    {
                        db.SaveChanges();
                    }
                    catch
                    {
                        db.DictionaryViplati.Remove(DictionaryViplati);
                        throw;
                    }
                }
                else if (vip != null)
                {
                    // Edit path: the tracked entry is changed in place and saved.
                    vip.Code = textCod;
                    vip.Name = textName;
                    vip.CodeFull = textRules;
                    db.SaveChanges();
                }

                // Reached only after SaveChanges has succeeded.
                _mainWindow.Close();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" +
                System.Reflection.MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "При сохранении данных произошла ошибка!", "Ok", null);
                return;
            }
        }

        public string textCod
        {
            get { return _textCod; }
            set
            {
                _textCod = value;
                OnPropertyChanged("textCod");
            }
        }

        public string textName
        {
            get { return _textName; }
            set
            {
                _textName = value;
                OnPropertyChanged("textName");
            }
        }
        /// <summary>
        /// Maps to CodeFull on load and save.
        /// </summary>
        public string textRules
        {
            get { return _textRules; }
            set
            {
                _textRules = value;
                OnPropertyChanged("textRules");
            }
        }

    }
}
