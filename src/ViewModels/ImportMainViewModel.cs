using System.Collections.ObjectModel;

namespace PU.ViewModels
{
    /// <summary>
    /// Импорт DBF: the members the window's layout binds (the file list and the encoding choice).
    /// The window has no import actions of its own.
    /// </summary>
    public class ImportMainViewModel : ViewModelBase
    {
        private bool _Option1Enabled;
        private bool _Option2Enabled;

        /// <summary>
        /// One row of the file list: the file name and its type.
        /// </summary>
        public class Person
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
        }

        public ObservableCollection<Person> People { get; } = new ObservableCollection<Person>();

        public bool Option1Enabled
        {
            get => _Option1Enabled;
            set { _Option1Enabled = value; OnPropertyChanged(nameof(Option1Enabled)); }
        }

        public bool Option2Enabled
        {
            get => _Option2Enabled;
            set { _Option2Enabled = value; OnPropertyChanged(nameof(Option2Enabled)); }
        }
    }
}
