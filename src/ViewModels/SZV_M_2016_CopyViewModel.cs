/*
 * Builds a view model that copies an existing monthly staff report (FormsSZV_M_2016) and saves the
 * copy as a new record. The constructor calls Load, which reads the source report with its staff
 * rows and clears their keys so the same object graph can be inserted again. The user then edits
 * Year, Month, TypeInfo and DateUnderwrite, and SaveBtn runs SaveBtn_Click. It writes those values
 * into the copy and inserts it through a fresh context. In "edit" mode it also reconciles the
 * staff rows against staffList before closing the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PU.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Reactive;
using ReactiveUI;
using Avalonia.Controls;
using PU.Services;
using System.IO;
using PU.Views;
using Microsoft.Win32;
using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels
{
    public class SZV_M_2016_CopyViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;
        public FormsSZV_M_2016 SZVM_t { get; set; }
        public string action { get; set; }

        /// <summary>
        /// Context used by Load to read the source report; SaveBtn_Click replaces it with a new one
        /// before inserting.
        /// </summary>
        pu6Entities db = new pu6Entities();
        private List<FormsSZV_M_2016_Staff> staffList = new List<FormsSZV_M_2016_Staff>();
        /// <summary>
        /// Default values shown in the form: the current year, January, today's date, and TypeInfo
        /// 0, which saves as TypeInfoID 1.
        /// </summary>
        private short _Year = (short)DateTime.Now.Year;
        private int _Month = 1;
        private DateTime? _DateUnderwrite = DateTime.Now.Date;
        private int _TypeInfo;
        private string _CurrentYear;
        private string _CurrentMonth;
        private string _CurrentTypeInfo;

        public SZV_M_2016_CopyViewModel(Window mainWindow, int year, int month, string type, long id)
        {
            _mainWindow = mainWindow;
            // 1. Создаем класс 

            _dialogService =new DialogService();

                        // Привязать кнопки нижней строки
            SaveBtn = ReactiveCommand.Create(SaveBtn_Click);
            // Read once from the shared static Classes.FormsOptions.Action, so it must be set
            // before this view model is built; SaveBtn_Click runs its reconciliation step only
            // when it equals "edit".
            action = Classes.FormsOptions.Action;
            // Загружаем данные из базы
            Load(year.ToString(), month.ToString(), type.ToString(), id);
        }

        public ReactiveCommand<Unit, Unit> SaveBtn { get; }


        // процедура загрузки данных из БД
        public void Load(string year, string month, string type, long id)
        {

            // The Current* values are display text only; SaveBtn_Click reads Year, Month and
            // TypeInfo instead.
            CurrentYear = year;

            // A month outside "1".."12" matches no case and leaves CurrentMonth at its previous
            // value, which is null on the first load.
            switch (month)
            {
                case "1":
                    CurrentMonth = "Январь";
                    break;
                case "2":
                    CurrentMonth = "Февраль";
                    break;
                case "3":
                    CurrentMonth = "Март";
                    break;
                case "4":
                    CurrentMonth = "Апрель";
                    break;
                case "5":
                    CurrentMonth = "Май";
                    break;
                case "6":
                    CurrentMonth = "Июнь";
                    break;
                case "7":
                    CurrentMonth = "Июль";
                    break;
                case "8":
                    CurrentMonth = "Август";
                    break;
                case "9":
                    CurrentMonth = "Сентябрь";
                    break;
                case "10":
                    CurrentMonth = "Октябрь";
                    break;
                case "11":
                    CurrentMonth = "Ноябрь";
                    break;
                case "12":
                    CurrentMonth = "Декабрь";
                    break;
            }



            // Only these three type codes are mapped; any other code leaves CurrentTypeInfo
            // unchanged.
            switch (type)
            {
                case "ИСХД":
                    CurrentTypeInfo = "Исходная";
                    break;
                case "ДОП":
                    CurrentTypeInfo = "Дополняющая";
                    break;
                case "ОТМН":
                    CurrentTypeInfo = "Отменяющая";
                    break;
            }


            // Loads the report with its staff rows and each row's Staff, and expects id to match
            // an existing report.
            SZVM_t = db.FormsSZV_M_2016
                .Include(x => x.FormsSZV_M_2016_Staff)
                .ThenInclude(x => x.Staff)
                .FirstOrDefault(x => x.ID == id);

            // Zeroed keys let the database assign new ones when the graph is added again, and
            // clearing Staff keeps the linked staff entities out of the insert while StaffID still
            // points to them.
            SZVM_t.ID = 0;
            foreach (var item in SZVM_t.FormsSZV_M_2016_Staff)
            {
                item.ID = 0;
                item.FormsSZV_M_2016_ID = 0;
                item.Staff = null;
            }
            
        }

        // Процедура записи данных в базу
        public void SaveBtn_Click()
        {
            // A new context means Add tracks the copied graph from scratch, so the report and its
            // staff rows are all inserted as new entities.
            db = new pu6Entities();
            SZVM_t.YEAR = Year;
            // When DateUnderwrite is null, the DateFilling copied from the source report is kept.
            if (DateUnderwrite.HasValue) SZVM_t.DateFilling = DateUnderwrite.Value;
            SZVM_t.MONTH = (byte)Month;
            // Stores the TypeInfo value plus one; for example, TypeInfo 2 is saved as TypeInfoID
            // 3.
            SZVM_t.TypeInfoID = long.Parse((TypeInfo + 1).ToString());
            
            


            //запись новой информации в базу данных
            try
            {
                db.FormsSZV_M_2016.Add(SZVM_t);
                db.SaveChanges();
            }
            catch (Exception)
            {
                // If the insert fails, the method returns before closing, so the window stays
                // open.
                return;
            }



            if (action == "edit")
            {
                // This is a deferred query, so it runs each time it is enumerated below, using the
                // new report's ID.
                var tmpS2 = db.FormsSZV_M_2016_Staff.Where(x => x.FormsSZV_M_2016_ID == SZVM_t.ID);              
                
                var addedStaff = staffList.Select(c => c.StaffID);
                // Example: staffList has StaffIDs {5,7} and the database rows have StaffIDs {5,9};
                // the row with StaffID 9 is picked for deletion.
                var deletedStaff = tmpS2.Where(x => !addedStaff.Contains(x.StaffID)).ToList();

                //Удаляем записи которых не было в staffList
                if (deletedStaff.Count() > 0)
                {
                    // Builds a comma-separated list of row IDs, such as "12,15", for the IN
                    // clause; any error from the delete is ignored.
                    string listID = String.Join(",", deletedStaff.Select(x => x.ID).ToArray());
                    try
                    {
                        db.Database.ExecuteSqlRaw($"DELETE FROM FormsSZV_M_2016_Staff WHERE ([ID] IN ({listID}))");
                    }
                    catch (Exception)
                    {
                    }

                    // Reuses addedStaff to hold the deleted row IDs, so tmpS2 drops those rows and
                    // keeps only the ones still in staffList.
                    addedStaff = deletedStaff.Select(c => c.ID);
                    tmpS2 = tmpS2.Where(x => !addedStaff.Contains(x.ID));
                }
               
                // Теперь tmpS2 содержит элементы, которые присутствуют в staffList.
                var tmpS = tmpS2.Select(c => c.StaffID).ToList();


                //удаляем из staffList тех сотрудников которые уже есть в базе
                staffList = staffList.Where(x => !tmpS.Contains(x.StaffID)).ToList();
                
            }


            // Each remaining staff entry becomes a new row linked to the report ID that the first
            // SaveChanges assigned.
            foreach (var item in staffList)
            {
                db.FormsSZV_M_2016_Staff.Add(new FormsSZV_M_2016_Staff
                {
                    StaffID = item.StaffID,
                    FormsSZV_M_2016_ID = SZVM_t.ID,
                });
            }

            try
            {
                // The second save runs only when there are staff rows to add; its errors are
                // ignored.
                if (staffList.Count > 0) db.SaveChanges();
            }
            catch (Exception)
            {
            }


            // Once the report is saved, the window closes after the staff save attempt, whether or not it succeeded.
            _mainWindow.Close();
        }
     
        

        /// <summary>
        /// Each property stores its value and raises PropertyChanged with its own name so the bound
        /// view refreshes.
        /// </summary>
        public short Year
        {
            get
            {
                return _Year;
            }
            set
            {
                _Year = value;
                // Сообщаем, что свойство изменилось
                OnPropertyChanged("Year");
            }
        }

        /// <summary>
        /// Cast to byte when saved, so it is expected to hold a month number from 1 to 12.
        /// </summary>
        public int Month
        {
            get
            {
                return _Month;
            }
            set
            {
                _Month = value;
                // Сообщаем, что свойство изменилось
                OnPropertyChanged("Month");
            }
        }

        /// <summary>
        /// Saved as TypeInfoID after adding one.
        /// </summary>
        public int TypeInfo
        {
            get
            {
                return _TypeInfo;
            }
            set
            {
                _TypeInfo = value;
                // Сообщаем, что свойство изменилось
                OnPropertyChanged("TypeInfo");
            }
        }

        public string CurrentYear
        {
            get
            {
                return _CurrentYear;
            }
            set
            {
                _CurrentYear = value;
                // Сообщаем, что свойство изменилось
                OnPropertyChanged("CurrentYear");
            }
        }
        public string CurrentMonth
        {
            get
            {
                return _CurrentMonth;
            }
            set
            {
                _CurrentMonth = value;
                // Сообщаем, что свойство изменилось
                OnPropertyChanged("CurrentMonth");
            }
        }

        public string CurrentTypeInfo
        {
            get
            {
                return _CurrentTypeInfo;
            }
            set
            {
                _CurrentTypeInfo = value;
                // Сообщаем, что свойство изменилось
                OnPropertyChanged("CurrentTypeInfo");
            }
        }

        /// <summary>
        /// Null means the save keeps the copied filling date instead of overwriting it.
        /// </summary>
        public DateTime? DateUnderwrite
        {
            get
            {
                return _DateUnderwrite;
            }
            set
            {
                _DateUnderwrite = value;
                // Сообщаем, что свойство изменилось
                OnPropertyChanged("DateUnderwrite");
            }
        }

    }
}
