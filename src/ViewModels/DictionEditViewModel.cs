/*
 * Loads one row from the reference table named by the shared FormsOptions.DictionarieAction
 * string, exposes its Code, Name and two optional dates as bindable properties, and writes them
 * back when the save command runs. The constructor reads the table name and the shared
 * Transport.ID, looks up the matching row in one of seven recognised tables, copies its fields
 * into radTextBox1, radTextBox2, dateBegin and dateEnd, and then clears the id. saveBtn_Click uses
 * the same table name and the entity kept from the constructor: a held entity is updated in place,
 * otherwise a new one is built from the properties and added. Both paths go through the single db
 * context created with the view model, so the object loaded at construction is the one changed at
 * save.
 */
using System;
using System.IO;
using System.Reactive;
using System.Reflection;
using Avalonia.Controls;
using ReactiveUI;
using PU.Models;
using PU.Services;
using System.Linq;
using Avalonia.Interactivity;

namespace PU.ViewModels
{
    /// <summary>
    /// Acts as the data context of an edit window for one Code/Name/date row; the constructor and
    /// save only ever set the entity field whose case matches dicName.
    /// </summary>
    public class DictionEditViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only to show the error box when saving fails.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Owner of that error box and the window closed after a successful save; cancelling goes
        /// through CloseAction instead.
        /// </summary>
        private Window _mainWindow;
        private string _codeTextBox;
        private string _radTextBox1;
        private string _radTextBox2;

        private DateTime? _dateBegin;
        private DateTime? _dateEnd;

        public long id { get; set; }

        public string Action { get; set; }
        /// <summary>
        /// Must be assigned by the view before the cancel command can run, because cancelBtn_Click
        /// invokes it directly.
        /// </summary>
        public Action CloseAction { get; set; }


        /// <summary>
        /// radButton1 runs saveBtn_Click and radButton2 runs cancelBtn_Click; both are built in the
        /// constructor before any database work.
        /// </summary>
        public ReactiveCommand<Unit, Unit> radButton1 { get; }
        public ReactiveCommand<Unit, Unit> radButton2 { get; }
        /// <summary>
        /// Selects which table the constructor and save operate on. A value matching none of the
        /// cases leaves every entity field null, and save then writes nothing but still closes the
        /// window.
        /// </summary>
        public string dicName { get; set; }

        /// <summary>
        /// Each entity field holds the row loaded for editing or, after a first save, the row just
        /// added; null means the next save inserts a new row.
        /// </summary>
        public TerrUsl terrUsl { get; set; }

        public IschislStrahStajOsn ischislStrahStajOsn { get; set; }

        public UslDosrNazn uslDosrNazn { get; set; }

        public OsobUslTruda osobUslTruda { get; set; }

        public VidTrudDeyat vidTrudDeyat { get; set; }

        public SpecOcenkaUslTruda specOcenkaUslTruda { get; set; }
        public IschislStrahStajDop ischislStrahStajDop { get; set; }
        
        /// <summary>
        /// One context for the whole life of the view model: the entity fetched in the constructor
        /// stays with it, so assigning its properties in saveBtn_Click and calling SaveChanges
        /// writes that same row.
        /// </summary>
        private pu6Entities db = new pu6Entities();
        private Logging log = new Logging();
        public DictionEditViewModel(Window mainWindow)
        {
            // Any failure while loading is logged and swallowed, so the window still opens with
            // whatever had been set before the exception.
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                radButton1 = ReactiveCommand.Create(saveBtn_Click);
                radButton2 = ReactiveCommand.Create(cancelBtn_Click);

                // The table name comes from shared static state set before this view model is
                // built; it is read once here and not read again at save.
                dicName = PU.Classes.FormsOptions.DictionarieAction;

                // Every case does the same thing for its own table: find the row whose ID equals
                // Transport.ID and, if one exists, copy Code, Name and the two dates into the
                // bound properties. When no row matches, the entity field stays null and the
                // fields stay empty, which puts the window into add mode.
                switch (dicName)
                {
                    case "TerrUsl":
                        terrUsl = db.TerrUsl.FirstOrDefault(x => x.ID == Classes.Transport.ID);
                        if (terrUsl != null)
                        {
                            radTextBox1 = terrUsl.Code;
                            radTextBox2 = terrUsl.Name;
                            // A null DateBegin stays null; otherwise the stored value is copied
                            // unchanged, time of day included.
                            dateBegin = terrUsl.DateBegin is null ? null : terrUsl.DateBegin.Value;
                            dateEnd = terrUsl.DateEnd is null ? null : terrUsl.DateEnd.Value;
                        }
                        break;

                    case "IschislStrahStajOsn":
                        ischislStrahStajOsn = db.IschislStrahStajOsn.FirstOrDefault(x => x.ID == Classes.Transport.ID);
                        if (ischislStrahStajOsn != null)
                        {
                            radTextBox1 = ischislStrahStajOsn.Code;
                            radTextBox2 = ischislStrahStajOsn.Name;
                            dateBegin = ischislStrahStajOsn.DateBegin is null ? null : ischislStrahStajOsn.DateBegin.Value;
                            dateEnd = ischislStrahStajOsn.DateEnd is null ? null : ischislStrahStajOsn.DateEnd.Value;

                        }
                        break;

                    case "UslDosrNazn":
                        uslDosrNazn = db.UslDosrNazn.FirstOrDefault(x => x.ID == Classes.Transport.ID);
                        if (uslDosrNazn != null)
                        {
                            radTextBox1 = uslDosrNazn.Code;
                            radTextBox2 = uslDosrNazn.Name;
                            dateBegin = uslDosrNazn.DateBegin is null ? null : uslDosrNazn.DateBegin.Value;
                            dateEnd = uslDosrNazn.DateEnd is null ? null : uslDosrNazn.DateEnd.Value;

                        }
                        break;

                    case "OsobUslTruda":
                        osobUslTruda = db.OsobUslTruda.FirstOrDefault(x => x.ID == Classes.Transport.ID);
                        if (osobUslTruda != null)
                        {
                            radTextBox1 = osobUslTruda.Code;
                            radTextBox2 = osobUslTruda.Name;
                            dateBegin = osobUslTruda.DateBegin is null ? null : osobUslTruda.DateBegin.Value;
                            dateEnd = osobUslTruda.DateEnd is null ? null : osobUslTruda.DateEnd.Value;

                        }
                        break;

                    case "VidTrudDeyat":
                        vidTrudDeyat = db.VidTrudDeyat.FirstOrDefault(x => x.ID == Classes.Transport.ID);
                        if (vidTrudDeyat != null)
                        {
                            radTextBox1 = vidTrudDeyat.Code;
                            radTextBox2 = vidTrudDeyat.Name;
                            dateBegin = vidTrudDeyat.DateBegin is null ? null : vidTrudDeyat.DateBegin.Value;
                            dateEnd = vidTrudDeyat.DateEnd is null ? null : vidTrudDeyat.DateEnd.Value;
                        }
                        break;

                    case "SpecOcenkaUslTruda":
                        specOcenkaUslTruda = db.SpecOcenkaUslTruda.FirstOrDefault(x => x.ID == Classes.Transport.ID);
                        if (specOcenkaUslTruda != null)
                        {
                            radTextBox1 = specOcenkaUslTruda.Code;
                            radTextBox2 = specOcenkaUslTruda.Name;
                            dateBegin = specOcenkaUslTruda.DateBegin is null ? null : specOcenkaUslTruda.DateBegin.Value;
                            dateEnd = specOcenkaUslTruda.DateEnd is null ? null : specOcenkaUslTruda.DateEnd.Value;
                        }
                        break;
                    case "IschislStrahStajDop":
                        ischislStrahStajDop = db.IschislStrahStajDop.FirstOrDefault(x => x.ID == Classes.Transport.ID);
                        if (ischislStrahStajDop != null)
                        {
                            radTextBox1 = ischislStrahStajDop.Code;
                            radTextBox2 = ischislStrahStajDop.Name;
                            dateBegin = ischislStrahStajDop.DateBegin is null ? null : ischislStrahStajDop.DateBegin.Value;
                            dateEnd = ischislStrahStajDop.DateEnd is null ? null : ischislStrahStajDop.DateEnd.Value;
                        }
                        break;
                }

                // Clears the shared id once it has been consumed, so the next constructor run
                // looks up ID 0 unless a caller sets a new id first. This runs whether or not a
                // row was found, but is skipped if the lookup threw.
                Classes.Transport.ID = 0;
            }
            catch (Exception e)
            {
                // Logs as TypeName_MethodName_message; inside a constructor GetCurrentMethod
                // reports the name .ctor, so the entry reads DictionEditViewModel_.ctor_ followed
                // by the exception message.
                log.LogError(GetType().Name + "_" + (MethodInfo.GetCurrentMethod())
                                .Name + "_" + e.Message);
            }
        }


        /// <summary>
        /// Writes the bound values to the current table, updating when an entity is held and
        /// inserting otherwise, then closes the window. Nothing is validated first, so empty or
        /// null text is written as it stands.
        /// </summary>
        public void saveBtn_Click()
        {
            try
            {
                switch (dicName)
                {
                    case "TerrUsl":
                        if (terrUsl != null)
                        {
                            terrUsl.Code = radTextBox1;
                            terrUsl.Name = radTextBox2;
                            // Date drops the time of day, so a picker value of 14:30 is stored as
                            // midnight of the same day, while a null property clears the column.
                            terrUsl.DateBegin = dateBegin is null ? null : dateBegin.Value.Date;
                            terrUsl.DateEnd = dateEnd is null ? null : dateEnd.Value.Date;
                            db.SaveChanges();
                        }
                        else if (terrUsl == null)
                        {
                            // The insert path; the else-if test repeats the check above, so it is
                            // reached exactly when no entity is held.
                            TerrUsl add = new TerrUsl()
                            {
                                Code = radTextBox1,
                                Name = radTextBox2,
                                DateBegin = dateBegin is null ? null : dateBegin.Value.Date,
                                DateEnd = dateEnd is null ? null : dateEnd.Value.Date,
                            };
                            db.TerrUsl.Add(add);
                            // The new object is kept in the field before SaveChanges; if saving
                            // throws and save is pressed again, the update branch runs on this
                            // same object rather than building and adding a second one.
                            terrUsl = add;
                            db.SaveChanges();
                        }
                        break;
                    case "IschislStrahStajOsn":
                        if (ischislStrahStajOsn != null)
                        {
                            ischislStrahStajOsn.Code = radTextBox1;
                            ischislStrahStajOsn.Name = radTextBox2;
                            ischislStrahStajOsn.DateBegin = dateBegin is null ? null : dateBegin.Value.Date;
                            ischislStrahStajOsn.DateEnd = dateEnd is null ? null : dateEnd.Value.Date;
                            db.SaveChanges();
                        }
                        else if (ischislStrahStajOsn == null)
                        {
                            IschislStrahStajOsn add = new IschislStrahStajOsn()
                            {
                                Code = radTextBox1,
                                Name = radTextBox2,
                                DateBegin = dateBegin is null ? null : dateBegin.Value.Date,
                                DateEnd = dateEnd is null ? null : dateEnd.Value.Date,
                            };
                            db.IschislStrahStajOsn.Add(add);
                            ischislStrahStajOsn = add;
                            db.SaveChanges();
                        }
                        break;
                    // The remaining cases repeat the TerrUsl update-or-insert steps field for
                    // field against their own tables.
                    case "UslDosrNazn":
                        if (uslDosrNazn != null)
                        {
                            uslDosrNazn.Code = radTextBox1;
                            uslDosrNazn.Name = radTextBox2;
                            uslDosrNazn.DateBegin = dateBegin is null ? null : dateBegin.Value.Date;
                            uslDosrNazn.DateEnd = dateEnd is null ? null : dateEnd.Value.Date;
                            db.SaveChanges();
                        }
                        else if (uslDosrNazn == null)
                        {
                            UslDosrNazn add = new UslDosrNazn()
                            {
                                Code = radTextBox1,
                                Name = radTextBox2,
                                DateBegin = dateBegin is null ? null : dateBegin.Value.Date,
                                DateEnd = dateEnd is null ? null : dateEnd.Value.Date,
                            };
                            db.UslDosrNazn.Add(add);
                            uslDosrNazn = add;
                            db.SaveChanges();
                        }
                        break;
                    case "OsobUslTruda":
                        if (osobUslTruda != null)
                        {
                            osobUslTruda.Code = radTextBox1;
                            osobUslTruda.Name = radTextBox2;
                            osobUslTruda.DateBegin = dateBegin is null ? null : dateBegin.Value.Date;
                            osobUslTruda.DateEnd = dateEnd is null ? null : dateEnd.Value.Date;
                            db.SaveChanges();
                        }
                        else if (osobUslTruda == null)
                        {
                            OsobUslTruda add = new OsobUslTruda()
                            {
                                Code = radTextBox1,
                                Name = radTextBox2,
                                DateBegin = dateBegin is null ? null : dateBegin.Value.Date,
                                DateEnd = dateEnd is null ? null : dateEnd.Value.Date,
                            };
                            db.OsobUslTruda.Add(add);
                            osobUslTruda = add;
                            db.SaveChanges();
                        }
                        break;
                    case "VidTrudDeyat":
                        if (vidTrudDeyat != null)
                        {
                            vidTrudDeyat.Code = radTextBox1;
                            vidTrudDeyat.Name = radTextBox2;
                            vidTrudDeyat.DateBegin = dateBegin is null ? null : dateBegin.Value.Date;
                            vidTrudDeyat.DateEnd = dateEnd is null ? null : dateEnd.Value.Date;
                            db.SaveChanges();
                        }
                        else if (vidTrudDeyat == null)
                        {
                            VidTrudDeyat add = new VidTrudDeyat()
                            {
                                Code = radTextBox1,
                                Name = radTextBox2,
                                DateBegin = dateBegin is null ? null : dateBegin.Value.Date,
                                DateEnd = dateEnd is null ? null : dateEnd.Value.Date,
                            };
                            db.VidTrudDeyat.Add(add);
                            vidTrudDeyat = add;
                            db.SaveChanges();
                        }
                        break;
                    case "SpecOcenkaUslTruda":
                        if (specOcenkaUslTruda != null)
                        {
                            specOcenkaUslTruda.Code = radTextBox1;
                            specOcenkaUslTruda.Name = radTextBox2;
                            specOcenkaUslTruda.DateBegin = dateBegin is null ? null : dateBegin.Value.Date;
                            specOcenkaUslTruda.DateEnd = dateEnd is null ? null : dateEnd.Value.Date;
                            db.SaveChanges();
                        }
                        else if (specOcenkaUslTruda == null)
                        {
                            SpecOcenkaUslTruda add = new SpecOcenkaUslTruda()
                            {
                                Code = radTextBox1,
                                Name = radTextBox2,
                                DateBegin = dateBegin is null ? null : dateBegin.Value.Date,
                                DateEnd = dateEnd is null ? null : dateEnd.Value.Date,
                            };
                            db.SpecOcenkaUslTruda.Add(add);
                            specOcenkaUslTruda = add;
                            db.SaveChanges();
                        }
                        break;
                    case "IschislStrahStajDop":
                        
                        if (ischislStrahStajDop != null)
                        {
                            ischislStrahStajDop.Code = radTextBox1;
                            ischislStrahStajDop.Name = radTextBox2;
                            ischislStrahStajDop.DateBegin = dateBegin is null ? null : dateBegin.Value.Date;
                            ischislStrahStajDop.DateEnd = dateEnd is null ? null : dateEnd.Value.Date;
                            db.SaveChanges();
                        }
                        else if (ischislStrahStajDop == null)
                        {
                            IschislStrahStajDop add = new IschislStrahStajDop()
                            {
                                Code = radTextBox1,
                                Name = radTextBox2,
                                DateBegin = dateBegin is null ? null : dateBegin.Value.Date,
                                DateEnd = dateEnd is null ? null : dateEnd.Value.Date,
                            };
                            db.IschislStrahStajDop.Add(add);
                            ischislStrahStajDop = add;
                            db.SaveChanges();
                        }
                        break;
                }

                // Reached only when the switch finished without an exception, so a failed save
                // leaves the window open for another attempt.
                _mainWindow.Close();
            }
            catch (Exception e)
            {
                log.LogError(GetType().Name + "_" + (MethodInfo.GetCurrentMethod())
                                .Name + "_" + e.Message);
                // The log gets only the exception message, while the message box shows the full
                // exception text, stack trace included, owned by the edit window.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "При сохранении данных произошла ошибка!", e.ToString(), "Ok", null);
            }
        }

        /// <summary>
        /// Nothing is written here: the text boxes and pickers are bound to this view model's own
        /// properties, not to the entity, so edits reach the row only through saveBtn_Click.
        /// </summary>
        public void cancelBtn_Click()
        {
            CloseAction();
        }

        /// <summary>
        /// Raises a change notification with its own name after storing the value, like the other
        /// bound properties below.
        /// </summary>
        public string codeTextBox
        {
            get { return _codeTextBox; }
            set
            {
                _codeTextBox = value;
                OnPropertyChanged(nameof(codeTextBox));
            }
        }

        /// <summary>
        /// Holds the Code column; the constructor's assignments go through this setter, which is
        /// how a loaded value reaches the bound control.
        /// </summary>
        public string radTextBox1
        {
            get { return _radTextBox1; }
            set
            {
                _radTextBox1 = value;
                OnPropertyChanged(nameof(radTextBox1));
            }
        }

        /// <summary>
        /// Holds the Name column, loaded and saved alongside radTextBox1.
        /// </summary>
        public string radTextBox2
        {
            get { return _radTextBox2; }
            set
            {
                _radTextBox2 = value;
                OnPropertyChanged(nameof(radTextBox2));
            }
        }

        /// <summary>
        /// Nullable so an empty picker maps to a null DateBegin; any time part is kept here and
        /// only dropped on save.
        /// </summary>
        public DateTime? dateBegin
        {
            get => _dateBegin;
            set
            {
                _dateBegin = value;
                OnPropertyChanged(nameof(dateBegin));
            }
        }

        /// <summary>
        /// Same as dateBegin but for DateEnd; no ordering between the two dates is checked anywhere
        /// in this class.
        /// </summary>
        public DateTime? dateEnd
        {
            get => _dateEnd;
            set
            {
                _dateEnd = value;
                OnPropertyChanged(nameof(dateEnd));
            }
        }
    }
}
