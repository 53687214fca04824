/*
 * Backs the feedback window. It collects a contact address, an operating system, an error type and
 * a description, and sends them as a plain-text e-mail over SMTP. Files the user picked are
 * attached, and the application log is attached too when sendfilelog is set. On load it fills the
 * two combo lists, reads the insurer's registration number from the database and the assembly
 * version, and selects the '-' entries. Selected_error's setter shows the extra field that error
 * types 7 and 8 need, and Send_Click runs Validation and then picks one of six body templates from
 * the same two IDs. Select and Delete share the PathImage list with Send, and both result dialogs
 * receive closeform as their callback.
 */
using Avalonia.Controls;
using MailKit.Net.Smtp;
using MimeKit;
using PU.Services;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace PU.ViewModels
{
    /// <summary>
    /// Every backing field is exposed through a property that calls OnPropertyChanged, so the
    /// window's bindings refresh when the view model changes a value.
    /// </summary>
    public class FeedBackViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        private IDialogService _dialogService;
        private Window _mainWindow;

        private ComboClass _Selected_os;
        private string _TotalCount;
        private ComboClass _Selected_error;
        private bool _TextkarVosible;
        private bool _POPdVisible;
        private bool _TotalVisible;
        private string _VersionPOPD;
        private string _Textkar;
        private string _TextRaz;



        /// <summary>
        /// Bound to the window's buttons; Select is created from a task because the file dialog is
        /// awaited.
        /// </summary>
        public ReactiveCommand<Unit, Unit> Send { get; }
        public ReactiveCommand<Unit, Unit> Select { get; }
        public ReactiveCommand<Unit, Unit> Delete { get; }
		public string maintext { get; set; }
        /// <summary>
        /// Full paths of the files to attach, in order of selection; Select_Click adds to it,
        /// Delete_Click empties it and Send_Click reads it.
        /// </summary>
        public List<string> PathImage = new List<string>();
        /// <summary>
        /// One dialog instance is reused for every press of Select.
        /// </summary>
        OpenFileDialog OpenFileDialog = new OpenFileDialog();
        Logging log = new Logging();
        /// <summary>
        /// The commands are created before FeedBackViewModel_Load runs, so an exception in load is
        /// logged and still leaves working commands; everything load had not reached stays unset.
        /// </summary>
        public FeedBackViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();
                Send = ReactiveCommand.Create(Send_Click);
                Select = ReactiveCommand.CreateFromTask(Select_Click);
                Delete = ReactiveCommand.Create(Delete_Click);
                // Runs after the _os and _error field initializers, so the Add calls in load find
                // existing collections.
                FeedBackViewModel_Load();
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message); 
            }
        }

        /// <summary>
        /// Drops every chosen file at once and hides the counter; there is no way to remove a
        /// single file.
        /// </summary>
        public void Delete_Click()
        {

            PathImage.Clear();
            TotalVisible = false;

           
        }
        
        private async Task Select_Click()
        {
            try
            {


                // ShowAsync returns null when the user cancels, and then nothing changes;
                // otherwise only the first returned path is taken, so each press adds one file.
                var result = await OpenFileDialog.ShowAsync(_mainWindow);
                if (result != null)
                {

                    var JustFileName = result[0];

                    this.PathImage.Add(JustFileName);
                    // Refreshes the counter text before showing it; a third selected file gives
                    // 'Файлов: 3'.
                    ChangeCount();
                    TotalVisible = true;
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        }
        /// <summary>
        /// Validates the form, builds the body, attaches the chosen files and the log, sends over
        /// SMTP and then shows a success or failure dialog. Any exception from these steps lands in
        /// the single catch at the end.
        /// </summary>
        public void Send_Click()
        {
            try
            {
                // Validation shows its own warning on the first failed check, so nothing more
                // happens here when it returns false.
                if (Validation())
                {

                    string body = "";
                    // All six templates are built on every send from the same fields; the 'noOs'
                    // variants leave out the operating system line for when '-' (ID 0) is
                    // selected.
                    var messagedefault = @"
                    Версия Документов ПУ-6:
                    " + versionPU + @"

                    Регистрационный номер:
                    " + regNom + @"

                    Ваша почта для связи:
                    " + mail + @"

                    Операционная система:
                    " + Selected_os.Name + @"

                    Тип ошибки:
                    " + Selected_error.Name + @"

                    Опишите проблему развернуто:
                    " + TextRaz + "";


                    var messagedefaultnoOs = @"
                    Версия Документов ПУ-6:
                    " + versionPU + @"

                    Регистрационный номер:
                    " + regNom + @"

                    Ваша почта для связи:
                    " + mail + @"

                    Тип ошибки:
                    " + Selected_error.Name + @"

                    Опишите проблему развернуто:
                    " + TextRaz + "";


                    // Variant for error type 7, which adds the VersionPOPD value that Validation
                    // required for that type.
                    var messagedefaultPOPd = @"
                    Версия Документов ПУ-6:
                    " + versionPU + @"

                    Регистрационный номер:
                    " + regNom + @"

                    Ваша почта для связи:
                    " + mail + @"

                    Операционная система:
                    " + Selected_os.Name + @"

                    Тип ошибки:
                    " + Selected_error.Name + @"

                    Версия программы ПОПД
                    " + VersionPOPD + @"

                    Опишите проблему развернуто:
                    " + TextRaz + "";

                    var messagedefaultnoOsPOPd = @"
                    Версия Документов ПУ-6:
                    " + versionPU + @"

                    Регистрационный номер:
                    " + regNom + @"

                    Ваша почта для связи:
                    " + mail + @"

                    Тип ошибки:
                    " + Selected_error.Name + @"

                    Версия программы ПОПД
                    " + VersionPOPD + @"

                    Опишите проблему развернуто:
                    " + TextRaz + ""; 
                    

                    // Variant for error type 8, which adds the short description Textkar that
                    // Validation required for that type.
                    var messagedefaultkar = @"
                    Версия Документов ПУ-6:
                    " + versionPU + @"

                    Регистрационный номер:
                    " + regNom + @"

                    Ваша почта для связи:
                    " + mail + @"

                    Операционная система:
                    " + Selected_os.Name + @"

                    Тип ошибки:
                    " + Selected_error.Name + @"
                    
                    Опишите ошибку кратко
                    " + Textkar +@"

                    Опишите проблему развернуто:
                    " + TextRaz + "";


                    var messagedefaultnoOskar = @"
                    Версия Документов ПУ-6:
                    " + versionPU + @"

                    Регистрационный номер:
                    " + regNom + @"

                    Ваша почта для связи:
                    " + mail + @"

                    Тип ошибки:
                    " + Selected_error.Name + @"
                    
                    Опишите ошибку кратко
                    " + Textkar + @"

                    Опишите проблему развернуто:
                    " + TextRaz + "";

                    // The six checks are exclusive: OS ID 0 or not, combined with error 7, error 8
                    // or any other error. Validation has already ruled out error ID 0, so exactly
                    // one check matches. Example: 'Windows 10' (ID 5) with 'Другая ошибка' (ID 8)
                    // chooses messagedefaultkar.
                    if (Selected_os.ID != 0 && Selected_error.ID != 7 && Selected_error.ID != 8)
                    {
                        body = messagedefault;


                    }
                    if (Selected_os.ID == 0 && Selected_error.ID != 7 && Selected_error.ID != 8)
                    {
                        body = messagedefaultnoOs;


                    }
                    if (Selected_os.ID != 0 && Selected_error.ID == 7)
                    {
                        body = messagedefaultPOPd;


                    }
                    if (Selected_os.ID == 0 && Selected_error.ID == 7)
                    {
                        body = messagedefaultnoOsPOPd;


                    }

                    if (Selected_os.ID != 0 && Selected_error.ID == 8)
                    {
                        body = messagedefaultkar;


                    }
                    if (Selected_os.ID == 0 && Selected_error.ID == 8)
                    {
                        body = messagedefaultnoOskar;


                    }

                    // Sender and recipient are fixed here, not taken from the user's mail field,
                    // which travels only inside the body.
                    var message = new MimeMessage();
                    message.From.Add(new MailboxAddress("Страхователь", "feedback.sender@mail.example"));
                    message.To.Add(new MailboxAddress("Поддержка Документы ПУ", "support@support.example"));
                    message.Subject = "Поддержка Документы";


                    // A copy of the chosen body is kept in static shared state outside this view
                    // model.
                    PU.Classes.MessageFeedBack.body = body;

                    // The builder gathers the text and every attachment into one MIME body.
                    var builder = new BodyBuilder();
                   builder.TextBody = body;
                    // This plain part is replaced by the ToMessageBody assignment below, so the
                    // builder's TextBody is the text that is actually sent.
                    message.Body = new TextPart("plain")
                    {
                        Text = body
                    };



                    if (PathImage.Count > 0)
                    {
                        foreach (var path in PathImage)
                        {
                            // Each path is read from disk at this point; a file moved or deleted
                            // since it was selected throws, and the catch shows the failure
                            // dialog.
                            builder.Attachments.Add(path);
                        }
                    }


                    if (sendfilelog)
                    {
                        // The log that Services/Logging writes. On any other OS no log is attached
                        // even when sendfilelog is set.
                        if (OperatingSystem.IsWindows() || OperatingSystem.IsLinux())
                        {
                            // LocalApplicationData resolves per platform, for example to a folder
                            // under the user's home such as ~/.local/share on Linux.
                            string filepathLog = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DocumentsPU", "Logs", "log.xml");
                            // A new install has no log until its first error; then none is attached.
                            if (File.Exists(filepathLog))
                                builder.Attachments.Add(filepathLog);
                        }
                    }

                    // Replaces the plain part set above: the result is text only when nothing is
                    // attached, or a multipart body with the attachments otherwise.
                    message.Body = builder.ToMessageBody();

                    // The using block disposes the client even when Connect, Authenticate or Send
                    // throws, and the catch below runs after that.
                    using (var client = new SmtpClient())
                    {

                        // The server and port come from the settings (smtp.yandex.ru:465 by default).
                        // Auto means TLS from the start of the connection on port 465 and
                        // STARTTLS where the server offers it on any other port.
                        var settings = new PU.Classes.Props();
                        // The settings are read again on every send, so changes saved since the
                        // window opened take effect.
                        settings.ReadXml();
                        client.Connect(settings.Fields.smtpHost, settings.Fields.smtpPort, MailKit.Security.SecureSocketOptions.Auto);

                        // Logs in as the same mailbox that appears in From.
                        client.Authenticate("feedback.sender@mail.example", "<SMTP_PASSWORD>");

                        client.Send(message);
                        // Passing true sends QUIT so the server ends the session cleanly before
                        // the client is disposed.
                        client.Disconnect(true);
                    }


                    // Success dialog; its callback closeform closes the feedback window.
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "", "Сообщение отправлено", "Ok", closeform);
                }
            }
            catch (Exception ex) {

                // Covers a failure at any step above, from building the body to sending. The
                // dialog also receives maintext and, as on success, closeform as its callback.
                _dialogService.ShowDialog_MessageBoxFrmFeedBack(_mainWindow, "Ошибка!", "Сообщение не отправлено. \nСформируйте файл и отправьте на почту support@support.example", "Ok", closeform, maintext);
                log.LogError(this.GetType().Name + "_" + MethodInfo.GetCurrentMethod().Name + "_" + ex.Message);
            }
        

        }

        /// <summary>
        /// Callback handed to both result dialogs; it contains no await, so it closes the window
        /// synchronously when called.
        /// </summary>
        public async void closeform()
        {
            _mainWindow.Close();
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure with one warning: the mail
        /// address, the error type, the ПОПД version for type 7, the short text for type 8, and
        /// then the long description. The OS is not checked, so '-' is allowed.
        /// </summary>
        private bool Validation()
        {
            bool result = true;
            


           
            if (!IsValidEmail(mail))
            {
                result = false;

                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Неверно указана почта", "Ok", null);

                return false;
            }
            if (Selected_error.ID == 0)
            {
                result = false;

                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "\"Тип ошибки\" не выбран", "Ok", null);

                return false;
            }

            if (Selected_error.ID == 7 && string.IsNullOrWhiteSpace(VersionPOPD))
            {
                result = false;

                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Поле \"Версия программы ПОПД\" не заполнено", "Ok", null);

                return false;
            }
            if (Selected_error.ID == 8 && string.IsNullOrWhiteSpace(Textkar))
            {
                result = false;

                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Поле \"Опишите ошибку кратко\" не заполнено", "Ok", null);

                return false;
            }
            if (string.IsNullOrWhiteSpace(TextRaz))
            {
                result = false;

                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Поле \"Опишите ошибку развернуто\" не заполнено", "Ok", null);

                return false;
            }

            return result;
        }

        public  static bool IsValidEmail(string email)
        {
            var trimmedEmail = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");
            return trimmedEmail.IsMatch(email);
        }




        public ObservableCollection<ComboClass> os
        {
            get => _os;
            set
            {
                _os = value;
                OnPropertyChanged("os");
            }
        }

        public ComboClass Selected_os
        {
            get => _Selected_os;
            set
            {
                _Selected_os = value;
                OnPropertyChanged("Selected_os");
            }
        }


        public string TotalCount
        {
            get => _TotalCount;
            set
            {
                _TotalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        public ObservableCollection<ComboClass> error
        {
            get => _error;
            set
            {
                _error = value;
                OnPropertyChanged("error");
            }
        }

        /// <summary>
        /// Besides notifying, it toggles which extra field is shown: ID 7 shows the ПОПД version
        /// box, ID 8 shows the short description box, and any other ID hides both. Validation and
        /// Send_Click branch on the same IDs.
        /// </summary>
        public ComboClass Selected_error
        {
            get => _Selected_error;
            set
            {
                _Selected_error = value;
                OnPropertyChanged("Selected_error");

                switch (Selected_error.ID)
                {
                    case 7:
                        POPdVisible = true;
                        TextkarVosible = false;
                        break;

                    case 8:
                        TextkarVosible = true;
                        POPdVisible = false;
                        break;

                    default:
                        POPdVisible = false;
                        TextkarVosible = false;
                        break;
                }

            }
        }

        /// <summary>
        /// Bound to the visibility of the short description field for error type 8.
        /// </summary>
        public bool TextkarVosible
        {
            get => _TextkarVosible;
            set
            {
                _TextkarVosible = value;
                OnPropertyChanged("TextkarVosible");
            }
        }

        /// <summary>
        /// Bound to the visibility of the ПОПД version field for error type 7.
        /// </summary>
        public bool POPdVisible
        {
            get => _POPdVisible;
            set
            {
                _POPdVisible = value;
                OnPropertyChanged("POPdVisible");
            }
        }
        /// <summary>
        /// Controls the file counter; it is shown after a selection and hidden by Delete_Click.
        /// </summary>
        public bool TotalVisible
        {
            get => _TotalVisible;
            set
            {
                _TotalVisible = value;
                OnPropertyChanged("TotalVisible");
            }
        }
        #region MyRegion

        /// <summary>
        /// Builds the counter text from the list size, so two files give 'Файлов: 2'. Load calls it
        /// so the counter starts at 'Файлов: 0'.
        /// </summary>
        public void ChangeCount()
        {
            TotalCount = "Файлов: " + PathImage.Count;

        }

		#endregion
		
		/// <summary>
		/// Called once from the constructor. It sets the registration number, fills both combo
		/// lists, selects their '-' items and reads the version. It has no catch of its own, so a
		/// throw stops it partway.
		/// </summary>
		public void FeedBackViewModel_Load()
        {
        
                // A context created only for this lookup.
                var PU_EE = new Models.pu6Entities();


                // The insurer is found by the ID held in Classes.Options.InsID; a 10-character
                // number is used unchanged.
                if (PU_EE.Insurer.FirstOrDefault(x => x.ID == Classes.Options.InsID).RegNum.Length == 10)
                {
                    regNom = PU_EE.Insurer.FirstOrDefault(x => x.ID == Classes.Options.InsID).RegNum;
                }
                else
                {
                    // Any other number is split 3-3-6 with dashes, so '123456789012' becomes
                    // '123-456-789012'. Fewer than 12 characters make Substring throw, which the
                    // constructor's catch logs, leaving both combo lists empty.
                    var ret = PU_EE.Insurer.FirstOrDefault(x => x.ID == Classes.Options.InsID).RegNum;
                    regNom = ret.Substring(0, 3) + '-' + ret.Substring(3, 3) + '-' + ret.Substring(6, 6);
                }

                ChangeCount();
          
            // The order of Add sets the order in the combo. Only OS ID 0 ('-') is compared
            // anywhere: it drops the OS line from the body.
            os.Add(new ComboClass
            {
                ID = 0,
                Name = "-"
            });
            os.Add(new ComboClass
            {
                ID = 1,
                Name = "Windows XP"
            });
            os.Add(new ComboClass
            {
                ID = 2,
                Name = "Windows 7"
            });
            os.Add(new ComboClass
            {
                ID = 3,
                Name = "Windows 8"
            });
            os.Add(new ComboClass
            {
                ID = 4,
                Name = "Windows 8.1"
            });
            os.Add(new ComboClass
            {
                ID = 5,
                Name = "Windows 10"
            });
            os.Add(new ComboClass
            {
                ID = 6,
                Name = "Windows 11"
            });
            os.Add(new ComboClass
            {
                ID = 7,
                Name = "Linux: Astra Linux"
            });
            os.Add(new ComboClass
            {
                ID = 8,
                Name = "Linux: РЕД ОС"
            });
            os.Add(new ComboClass
            {
                ID = 9,
                Name = "Linux: Ubuntu"
            });
            os.Add(new ComboClass
            {
                ID = 10,
                Name = "Linux: Fedora"
            });
            os.Add(new ComboClass
            {
                ID = 11,
                Name = "Linux: Debian"
            });
            os.Add(new ComboClass
            {
                ID = 12,
                Name = "Linux: CentOS"
            });
            os.Add(new ComboClass
            {
                ID = 13,
                Name = "Linux: Red Hat"
            });
            os.Add(new ComboClass
            {
                ID = 14,
                Name = "Linux: Другая. Укажите в тексте сообщения"
            });




            // Error ID 0 ('-') is rejected by Validation. IDs 7 and 8 switch both the extra fields
            // and the body templates, so their numbers must stay in step with those checks.
            error.Add(new ComboClass
            {
                ID = 0,
                Name = "-"
            });
            error.Add(new ComboClass
            {
                ID = 1,
                Name = "Проблема с загрузкой/выгрузкой XML файла"
            });
            error.Add(new ComboClass
            {
                ID = 2,
                Name = "Программа не запускается"
            });
            error.Add(new ComboClass
            {
                ID = 3,
                Name = "Программа не сохраняет изменения"
            });
            error.Add(new ComboClass
            {
                ID = 4,
                Name = "Программа не открывает запись"
            });
            error.Add(new ComboClass
            {
                ID = 5,
                Name = "Проблема с печатной формой отчета"
            });
            error.Add(new ComboClass
            {
                ID = 6,
                Name = "Проблема с базой данных"
            });
            error.Add(new ComboClass
            {
                ID = 7,
                Name = "Файл не проходит проверку ПОПД. Ошибка 50"
            });
			 error.Add(new ComboClass
            {
                ID = 8,
                Name = "Другая ошибка"
            });

            // Both combos start at '-'. Setting Selected_error here also runs its setter, which
            // hides both extra fields.
            Selected_os = os.Where(x => x.ID == 0).FirstOrDefault();
            Selected_error = error.Where(x => x.ID == 0).FirstOrDefault();


			var assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            var version = assemblyName.Version;

            versionPU = version.ToString();
        }

        /// <summary>
        /// Created together with the object, so load can Add to them before any binding reads them.
        /// </summary>
        private ObservableCollection<ComboClass> _os = new ObservableCollection<ComboClass>();
        private ObservableCollection<ComboClass> _error = new ObservableCollection<ComboClass>();


        #region Свойства
        private string _versionPU = "";
        public string versionPU
        {
            get => _versionPU;
            set
            {
                _versionPU = value;
                OnPropertyChanged("versionPU");
            }
        }

        /// <summary>
        /// Filled once in load and then shown in the form and written into the body.
        /// </summary>
        private string _regNom = "";
        public string regNom
        {
            get => _regNom;
            set
            {
                _regNom = value;
                OnPropertyChanged("regNom");
            }
        }

        /// <summary>
        /// Checked by IsValidEmail; it starts empty, so sending fails validation until the user
        /// fills it in.
        /// </summary>
        private string _mail = "";
        public string mail
        {
            get => _mail;
            set
            {
                _mail = value;
                OnPropertyChanged("mail");
            }
        }
        /// <summary>
        /// Required only when error type 7 is selected.
        /// </summary>
        public string VersionPOPD
        {
            get => _VersionPOPD;
            set
            {
                _VersionPOPD = value;
                OnPropertyChanged("VersionPOPD");
            }
        }

      

        #endregion

        /// <summary>
        /// Item type for both combos; ToString returns Name, so a combo without an item template
        /// displays the label.
        /// </summary>
        public class ComboClass
        {
            public int ID { get; set; }


            public string Name { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Required only when error type 8 is selected.
        /// </summary>
        public string Textkar
        {
            get => _Textkar;
            set
            {
                _Textkar = value;
                OnPropertyChanged("Textkar");
            }
        }


        /// <summary>
        /// Required for every send, whatever the error type.
        /// </summary>
        public string TextRaz
        {
            get => _TextRaz;
            set
            {
                _TextRaz = value;
                OnPropertyChanged("TextRaz");
            }
        }


        /// <summary>
        /// The log attachment is on by default.
        /// </summary>
        private bool _sendfilelog = true;
        public bool sendfilelog
        {
            get => _sendfilelog;
            set
            {
                _sendfilelog = value;
                OnPropertyChanged("sendfilelog");
            }
        }



    }


}
