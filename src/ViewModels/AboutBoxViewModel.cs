/*
 * Fills an about box from the executing assembly's metadata attributes and offers two commands:
 * one opens the history dialog, the other checks a remote text file for a newer version. The check
 * downloads a "version|page" string, stores the page part in the url field, and compares the
 * version part with the assembly version. If the remote version is newer, it shows a Yes/No dialog
 * whose callback, StartUpdate, opens that page in the shell's browser. Errors in construction and
 * in the check are logged rather than thrown, and a failed check also shows an error message.
 */
using PU.Classes;
using PU.Services;
using ReactiveUI;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PU.ViewModels
{
    public class AboutBoxViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDialogService _dialogService;

        private Avalonia.Controls.Window _mainWindow;

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> History_Btn { get; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Update_Btn { get; }


        private string _Dis;
        private string _Name;
        private string _Version;
        private string _Copyright;
        private string _Region;
        private string _Email;
        private string _Web_Site;

        private Logging log = new Logging();
        /// <summary>
        /// Written only by the version check and read by StartUpdate. While it is empty,
        /// Uri.TryCreate with UriKind.Absolute fails, so StartUpdate does nothing.
        /// </summary>
        public string url = "";

        public AboutBoxViewModel(Avalonia.Controls.Window owner)
        {
            try
            {
                _dialogService = new DialogService();
                _mainWindow = owner;
                History_Btn = ReactiveCommand.Create(History_Btn_Click);
                Update_Btn = ReactiveCommand.Create(radButton2_Click);
                // Runs after both commands are created, so a failing attribute lookup is logged
                // but the buttons still work.
                Start_Form();
            }
            catch (Exception ex) { log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); }
        }

        public void Start_Form()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // First() throws when the assembly lacks the attribute; the constructor's catch logs
            // it and the remaining properties stay unset.
            this.Name = assembly.GetCustomAttributes<AssemblyProductAttribute>().First().Product;
            // Shows the file version attribute, while the update check compares against
            // GetName().Version, the assembly version; the two can hold different numbers.
            this.Version = "Версия " + assembly.GetCustomAttributes<AssemblyFileVersionAttribute>().First().Version;
            this.Copyright = assembly.GetCustomAttributes<AssemblyCopyrightAttribute>().First().Copyright;
            this.Region = assembly.GetCustomAttributes<AssemblyCompanyAttribute>().First().Company;
            this.Email = "E-Mail разработчика: devteam@mail.example";
            this.Web_Site = "Сайт отделения: https://portal.example/";
            this.Dis = assembly.GetCustomAttributes<AssemblyDescriptionAttribute>().First().Description;
        }

        public void StartUpdate()
        {
            // Opens the page only when the shared MessageOptions.Choise flag is true and url
            // parses as an absolute http or https address; any other scheme is ignored.
            if (MessageOptions.Choise && Uri.TryCreate(url, UriKind.Absolute, out Uri pageUri)
                && (pageUri.Scheme == Uri.UriSchemeHttp || pageUri.Scheme == Uri.UriSchemeHttps))
            {
                // UseShellExecute makes the operating system open the address with its default
                // handler.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
        }

        private void radButton2_Click()
        {
            try
            {
                WebClient w = new WebClient();
                w.Timeout = 1000; //1 секунда таймаут, если не успевает - значит не отвечает сайт, чтобы не зависала проверка версии
                string newVer = "";
                newVer = w.DownloadString("https://updates.example/pu/puversion.txt");
                // A reply without '|' is ignored with no dialog at all.
                if (!string.IsNullOrEmpty(newVer) && newVer.Contains("|"))
                {
                    string[] newVerUrl = newVer.Split('|');
                    url = newVerUrl[1];
                    Version curVer = Assembly.GetExecutingAssembly().GetName().Version;
                    if (new Version(newVerUrl[0]) > curVer)
                    {
                        _dialogService.ShowDialog_MessageBox(_mainWindow, "Проверка новой версии!", "Доступна новая версия Документы ПУ (" + newVerUrl[0] + "). Открыть страницу для скачивания программы?", "YesNo", StartUpdate);
                    }
                    else { _dialogService.ShowDialog_MessageBox(_mainWindow,    "Проверка новой версии!", "Более новая версия программы не обнаружена!", "Ok"); }
                }
            }
            catch (Exception ex) {
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
                // Timeouts, network failures and malformed version text all end here with the same
                // message.
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка!", "Требуется подключение к интернету или сервис не доступен", ""); }
        }

        public void History_Btn_Click()
        {
            _dialogService.ShowDialog_HistoryBox(_mainWindow);
        }


        public string Dis
        {
            get { return _Dis; }
            set
            {
                _Dis = value;
                OnPropertyChanged("Dis");
            }
        }
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }

        }
        public string Version
        {
            get { return _Version; }
            set
            {
                _Version = value;
                OnPropertyChanged("Version");
            }
        }
        public string Copyright
        {
            get { return _Copyright; }
            set
            {
                _Copyright = value;
                OnPropertyChanged("Copyright");
            }
        }
        public string Region
        {
            get { return _Region; }
            set
            {
                _Region = value;
                OnPropertyChanged("Region");
            }
        }
        public string Email
        {
            get { return _Email; }
            set
            {
                _Email = value;
                OnPropertyChanged("Email");
            }
        }
        public string Web_Site
        {
            get { return _Web_Site; }
            set
            {
                _Web_Site = value;
                OnPropertyChanged("Web_Site");
            }
        }

        /// <summary>
        /// Nested class hides System.Net.WebClient inside this view model so the update check can
        /// set a timeout in milliseconds that applies to both connecting and reading.
        /// </summary>
        class WebClient : System.Net.WebClient
        {
            public int Timeout { get; set; }

            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest w = base.GetWebRequest(uri);
                w.Timeout = Timeout;
                ((HttpWebRequest)w).ReadWriteTimeout = Timeout; 
                return w;
            }
        }
    }
}
