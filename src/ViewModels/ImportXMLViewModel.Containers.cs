/*
 * Defines the data containers used while importing XML files and the bindable state of the import
 * form. The nested classes are plain records for staff, per-file grid rows and file entries; of
 * these, only FileViewModel raises change notifications, and only for its imported count. The form
 * properties all pass their own name to OnPropertyChanged. The three progress properties do so
 * only when the value actually changes, while the rest do so on every assignment. Setting
 * updateODV_1_DDL also sets ODV1Enabled, so the two must be read together.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Avalonia.Controls;
using Avalonia.Media;
using ReactiveUI;
using System.ComponentModel;
using PU.Helpers;
using System.Runtime.ExceptionServices;
using Avalonia.Threading;
using PU.Models;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        
        #region Классы
        /// <summary>
        /// Per-person record. contrNum and dismissed are nullable bytes, so a missing value stays
        /// null and is not the same as 0.
        /// </summary>
        public class staffContainer
        {
            public long insID { get; set; }
            public string insuranceNum { get; set; }
            public string lastName { get; set; }
            public string firstName { get; set; }
            public string middleName { get; set; }
            public byte? contrNum { get; set; }
            public byte? dismissed { get; set; }
        }
        /// <summary>
        /// Every field is a string except DateBirth, which is a nullable DateTime, so an absent
        /// birth date is null rather than DateTime.MinValue.
        /// </summary>
        public class staffImpCont
        {
            public string LastName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public DateTime? DateBirth { get; set; }
            public string num { get; set; }
            public string country { get; set; }
            public string status { get; set; }
            public string inn { get; set; }
        }
        /// <summary>
        /// Summary row for one file. Unlike FileViewModel it raises no change notification, so
        /// edits made after it is displayed reach no binding.
        /// </summary>
        public class XMLGridInfo
        {
            public string Type { get; set; }
            public string Version { get; set; }
            public int CntDoc { get; set; }
            public int CntImported { get; set; }
            public string RegNum { get; set; }
            public string Insurer { get; set; }
        }
        /// <summary>
        /// Only cntImported notifies listeners. The other properties are plain auto-properties, so
        /// their values should be set before the object is shown.
        /// </summary>
        public class FileViewModel : INotifyPropertyChanged
        {
            private int _cntImported;
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raises PropertyChanged with the given name. When no handler is attached, the call
            /// does nothing.
            /// </summary>
            protected void OnPropertyChanged(string propName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            public string path { get; set; }
            public string name { get; set; }
            public string dateTime { get; set; }
            public string type { get; set; }
            public string version { get; set; }
            public int cntDoc { get; set; }
            /// <summary>
            /// The setter compares before storing. Assigning 5 and then 5 again raises one
            /// notification, for the first change only.
            /// </summary>
            public int cntImported
            {
                get
                {
                    return this._cntImported;
                }
                set
                {
                    if (this._cntImported != value)
                    {
                        this._cntImported = value;
                        OnPropertyChanged("cntImported");
                    }
                }
            }
            public string regNum { get; set; }
            public string insurer { get; set; }
        }
        #endregion Классы
        #region Начало формы
        /// <summary>
        /// Like IsProgressIndeterminate and ProgressText below, this notifies only when the new
        /// value differs from the stored one, so repeated progress updates with the same value
        /// cause no refresh.
        /// </summary>
        public bool IsProgressVisible
        {
            get { return _isProgressVisible; }
            set
            {
                if (_isProgressVisible != value)
                {
                    _isProgressVisible = value;
                    OnPropertyChanged("IsProgressVisible");
                }
            }
        }

        public bool IsProgressIndeterminate
        {
            get { return _isProgressIndeterminate; }
            set
            {
                if (_isProgressIndeterminate != value)
                {
                    _isProgressIndeterminate = value;
                    OnPropertyChanged("IsProgressIndeterminate");
                }
            }
        }

        public string ProgressText
        {
            get { return _progressText; }
            set
            {
                // For strings, != compares contents, so assigning an equal but separate string
                // instance raises no notification.
                if (_progressText != value)
                {
                    _progressText = value;
                    OnPropertyChanged("ProgressText");
                }
            }
        }
        /// <summary>
        /// This and every property below it notify on each assignment, even when the value is
        /// unchanged. Reassigning true to a true flag still raises a notification.
        /// </summary>
        public bool updateInsData
        {
            get { return _updateInsData; }
            set
            {
                _updateInsData = value;
                OnPropertyChanged("updateInsData");
            }
        }
        public bool updateStaffData
        {
            get { return _updateStaffData; }
            set
            {
                _updateStaffData = value;
                OnPropertyChanged("updateStaffData");
            }
        }
        public bool transactionCheckBox
        {
            get { return _transactionCheckBox; }
            set
            {
                _transactionCheckBox = value;
                OnPropertyChanged("transactionCheckBox");
            }
        }
        public int updateEFSDDL
        {
            get { return _updateEFSDDL; }
            set
            {
                _updateEFSDDL = value;
                OnPropertyChanged("updateEFSDDL");
            }
        }
        public string DirectoryText
        {
            get { return _directoryText; }
            set
            {
                _directoryText = value;
                OnPropertyChanged("DirectoryText");
            }
        }
        public bool errorListBtn_Visible
        {
            get { return _errorListBtn_Visible; }
            set
            {
                _errorListBtn_Visible = value;
                OnPropertyChanged("errorListBtn_Visible");
            }
        }
        public string StatusText
        {
            get { return _StatusText; }
            set
            {
                _StatusText = value;
                OnPropertyChanged("StatusText");
            }
        }
        public string StatusColor
        {
            get { return _StatusColor; }
            set
            {
                _StatusColor = value;
                OnPropertyChanged("StatusColor");
            }
        }
        public int updateSZVTD_DDL
        {
            get { return _updateSZVTD_DDL; }
            set
            {
                _updateSZVTD_DDL = value;
                OnPropertyChanged("updateSZVTD_DDL");
            }
        }
        public int updateSZVM_DDL
        {
            get { return _updateSZVM_DDL; }
            set
            {
                _updateSZVM_DDL = value;
                OnPropertyChanged("updateSZVM_DDL");
            }
        }
        public int updateDSW3_DDL
        {
            get { return _updateDSW3_DDL; }
            set
            {
                _updateDSW3_DDL = value;
                OnPropertyChanged("updateDSW3_DDL");
            }
        }
        /// <summary>
        /// Selector whose setter also drives ODV1Enabled.
        /// </summary>
        public int updateODV_1_DDL
        {
            get { return _updateODV_1_DDL; }
            set
            {
                _updateODV_1_DDL = value;
                OnPropertyChanged("updateODV_1_DDL");
                // The switch reads the value back after it is stored and after this property's
                // notification has gone out. Listeners reacting to that notification therefore
                // still see the old ODV1Enabled. For 0 or 1 it becomes false, and for 2 it becomes
                // true. Any other value, such as 3 or -1, leaves ODV1Enabled as it was.
                switch (updateODV_1_DDL)
                {
                    case 0: ODV1Enabled = false; break;
                    case 1: ODV1Enabled = false; break;
                    case 2: ODV1Enabled = true; break;
                }
            }
        }

        /// <summary>
        /// Publicly settable on its own, so it can differ from the selector until the next
        /// assignment of 0, 1 or 2 to updateODV_1_DDL overwrites it.
        /// </summary>
        public bool ODV1Enabled
        {
            get { return _ODV1Enabled; }
            set
            {
                _ODV1Enabled = value;
                OnPropertyChanged("ODV1Enabled");
            }
        }
        /// <summary>
        /// This and updateStajSZV_STAJ are independent flags; neither setter touches the other or
        /// any other property.
        /// </summary>
        public bool updatePayFeeSZV_STAJ
        {
            get { return _updatePayFeeSZV_STAJ; }
            set
            {
                _updatePayFeeSZV_STAJ = value;
                OnPropertyChanged("updatePayFeeSZV_STAJ");
            }
        }
        public bool updateStajSZV_STAJ
        {
            get { return _updateStajSZV_STAJ; }
            set
            {
                _updateStajSZV_STAJ = value;
                OnPropertyChanged("updateStajSZV_STAJ");
            }
        }
        /// <summary>
        /// Like the other selector properties above, except updateODV_1_DDL, this only stores and
        /// notifies, with no range check, so any int is accepted.
        /// </summary>
        public int updateDSODDL
        {
            get { return _updateDSODDL; }
            set
            {
                _updateDSODDL = value;
                OnPropertyChanged("updateDSODDL");
            }
        }
        #endregion
    }
}
