/*
 * Tests of the feedback mail and of user administration. The feedback test starts a one-session
 * SMTP server on a loopback port, writes that host and port into the settings, sends through
 * FeedBackViewModel and then checks both the message box and the DATA text the server received.
 * The user tests add and edit users through AdministrationEditViewModel, read the users database
 * with SQL and log in through LoginFrmViewModel. The "Service windows" collection runs these tests
 * one at a time, since they share static options and files.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Avalonia.Headless.XUnit;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using Xunit;

namespace PU.Tests.Service
{
    [Collection("Service windows")]
    public class MailAndUsersTests
    {
        /// <summary>One-message SMTP server on 127.0.0.1 that takes any AUTH; returns the DATA text.</summary>
        private static Task<string> SmtpServer(out int port)
        {
            // Port 0 lets the OS choose a free port; it is read back before the task starts, so
            // the test can write it into the settings before any client connects.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // AcceptTcpClient blocks until the program connects, and the task ends with that one
            // session, so its Result is the collected DATA text.
            return Task.Run(() =>
            {
                using var client = listener.AcceptTcpClient();
                using var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.UTF8);
                // SMTP needs CRLF line ends; no BOM is written, and AutoFlush sends each reply at
                // once rather than leaving it buffered.
                var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                writer.WriteLine("220 localhost");
                var data = new StringBuilder();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The command is the first word in upper case, so "ehlo host" is matched as
                    // "EHLO".
                    string cmd = line.Split(' ')[0].ToUpperInvariant();
                    // The "250-" line continues the reply and the "250 " line ends it, advertising
                    // AUTH; for AUTH LOGIN each 334 prompt is answered by one client line, which
                    // is read and not checked.
                    if (cmd == "EHLO") { writer.WriteLine("250-localhost"); writer.WriteLine("250 AUTH PLAIN LOGIN"); }
                    else if (cmd == "AUTH" && line.ToUpperInvariant().StartsWith("AUTH LOGIN")) { writer.WriteLine("334 VXNlcm5hbWU6"); reader.ReadLine(); writer.WriteLine("334 UGFzc3dvcmQ6"); reader.ReadLine(); writer.WriteLine("235 ok"); }
                    else if (cmd == "AUTH") writer.WriteLine("235 ok");
                    else if (cmd == "DATA")
                    {
                        writer.WriteLine("354 go");
                        while ((line = reader.ReadLine()) != null && line != ".") data.AppendLine(line);
                        writer.WriteLine("250 queued");
                    }
                    else if (cmd == "QUIT") { writer.WriteLine("221 bye"); break; }
                    else writer.WriteLine("250 ok");
                }
                // The listener stops after QUIT or a closed connection, so each server takes one
                // message only.
                listener.Stop();
                return data.ToString();
            });
        }

        // B7: the feedback form sends its text to the mail server named in the settings.
        [AvaloniaFact]
        public void FeedBack_SendsMailToConfiguredServer()
        {
            ServiceEnv.NewInstall();
            using (var db = new pu6Entities())
            {
                var ins = new Insurer { RegNum = "087123456789", NameShort = "ООО Ромашка" };
                db.Insurer.Add(ins);
                db.SaveChanges();
                Options.InsID = ins.ID;
            }
            var received = SmtpServer(out int port);
            var props = new Props();
            props.ReadXml();
            // A new install's defaults are checked first, and then overwritten and saved so the
            // view model reads the local server.
            Assert.Equal("smtp.yandex.ru", props.Fields.smtpHost);
            Assert.Equal(465, props.Fields.smtpPort);
            props.Fields.smtpHost = "127.0.0.1";
            props.Fields.smtpPort = port;
            props.WriteXml();

            var owner = ServiceEnv.Owner();
            var vm = new FeedBackViewModel(owner);
            // The insurer's RegNum is shown grouped: "087123456789" becomes "087-123-456789".
            Assert.Equal("087-123-456789", vm.regNom);
            vm.mail = "user@example.ru";
            vm.Selected_error = vm.error.First(x => x.ID == 1);
            vm.TextRaz = "Не загружается файл";
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", ServiceEnv.Dir);   // a new install: no error log to attach yet
            vm.Send_Click();                             // returns once the exchange is over (QUIT answered) or has failed
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            // Opened may give null; the null-conditional chain then fails the assert instead of
            // throwing.
            Assert.Equal("Сообщение отправлено", (ServiceEnv.Opened<PU.Views.MessageBox.MessageBoxFrm>(owner)?.DataContext as MessageBoxViewModel)?.TextMain);
            // Result blocks until the server task ends.
            Assert.Contains("support@support.example", received.Result);
        }

        // B7 rule: a wrong address is refused before anything is sent.
        [AvaloniaFact]
        public void FeedBack_RefusesBadAddress()
        {
            Assert.False(FeedBackViewModel.IsValidEmail("нет адреса"));
            Assert.True(FeedBackViewModel.IsValidEmail("user@example.ru"));
        }

        // A2: administration adds a user, who can then log in; a second user with the same login
        // is refused.
        [AvaloniaFact]
        public void Administration_AddsUser_RefusesDuplicateLogin()
        {
            ServiceEnv.NewInstall();
            var owner = ServiceEnv.Owner();
            FormsOptions.Action = "add";
            var add = new AdministrationEditViewModel(owner) { nameTextBox = "Бухгалтер", loginTextBox = "buh", passwordTextBox = "pw", roleDDL = 2 };
            add.Add_Btn_Click();
            var again = new AdministrationEditViewModel(owner) { nameTextBox = "Другой", loginTextBox = "buh", passwordTextBox = "x", roleDDL = 2 };
            // Only one row with the login "buh" may exist after this second add.
            again.Add_Btn_Click();
            using (var db = new PU.UserAccess.xaccessEntities())
                Assert.Single(db.Users.Where(x => x.Login == "buh"));

            // A no-op CloseAction gives a successful login nothing to close.
            var login = new LoginFrmViewModel(owner) { CloseAction = () => { } };
            login.loginTextBox = "buh";
            login.passwordTextBox = "pw";
            login.EnterApp_Click();
            Assert.Equal("buh", NameOfUser.Name);
        }

        // A2: passwords are kept hashed, not as typed; the editor shows none and an empty box keeps
        // it; the login takes the right password, refuses a wrong one and still takes a password
        // that an older users database holds as typed.
        [AvaloniaFact]
        public void Administration_StoresPasswordHashed_LoginChecksIt()
        {
            ServiceEnv.NewInstall();
            var owner = ServiceEnv.Owner();
            FormsOptions.Action = "add";
            new AdministrationEditViewModel(owner) { nameTextBox = "Бухгалтер", loginTextBox = "buh", passwordTextBox = "pw", roleDDL = 2 }.Add_Btn_Click();
            // The users database is read with SQL directly, bypassing the view models.
            string users = PU.UserAccess.xaccessEntities.DefaultPath;
            Assert.NotEqual("pw", ServiceEnv.Text(users, "SELECT Password FROM Users WHERE Login = 'buh'"));
            // The built-in administrator's password is not stored as typed either.
            Assert.NotEqual("111", ServiceEnv.Text(users, "SELECT Password FROM Users WHERE Login = 'Администратор'"));

            FormsOptions.Action = "edit";
            // FormsOptions.ID selects the row that the edit view model loads.
            FormsOptions.ID = ServiceEnv.Scalar(users, "SELECT ID FROM Users WHERE Login = 'buh'");
            var edit = new AdministrationEditViewModel(owner);
            // The editor leaves the password box empty; saving with it empty keeps the stored
            // password, as the LogIn("pw") check below confirms.
            Assert.Null(edit.passwordTextBox);
            edit.nameTextBox = "Главный бухгалтер";
            edit.Add_Btn_Click();

            // Each try uses a fresh login view model; success means no error is shown.
            bool LogIn(string password)
            {
                var login = new LoginFrmViewModel(owner) { CloseAction = () => { } };
                login.loginTextBox = "buh";
                login.passwordTextBox = password;
                login.EnterApp_Click();
                return !login.IsVisibleErr;
            }
            Assert.False(LogIn("wrong"));
            Assert.True(LogIn("pw"));
            // A password written as plain text, as an older users database holds it, must still be
            // accepted.
            ServiceEnv.Scalar(users, "UPDATE Users SET Password = 'old' WHERE Login = 'buh'");
            Assert.True(LogIn("old"));
        }
    }
}
