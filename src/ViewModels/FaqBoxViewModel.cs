/*
 * Builds a read-only help text for a view. The constructor turns a fixed table of
 * question-and-answer pairs into one formatted string and stores it in Faq, whose setter signals a
 * property change. Any exception during construction is logged with the class and constructor
 * name, and Faq keeps whatever was built up to that point.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using ReactiveUI;
using PU.Services;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace PU.ViewModels
{
    public class FaqBoxViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private Logging log = new Logging();
        private IDialogService _dialogService;
        private Window _mainWindow;
        private string _Faq;

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> History_Btn { get; }

        public FaqBoxViewModel(Window mainWindow)
        {
            try
            {
                _mainWindow = mainWindow;
                _dialogService = new DialogService();

                // Keys are questions and values are answers. Keys must stay distinct: the
                // collection initializer calls Add, so a repeated key throws, the catch below logs
                // it, and Faq stays null.
                var dict = new Dictionary<string, string>
                {
                    {
                        "Как получить обновление программы?",
                        "Скачайте последнюю версию вручную с официального сайта СФР"},
                    {
                        "Можно ли использовать базы данных из \"Документы ПУ-6\"?",
                        "Да. Полная обратная совместимость с базами \"Документы ПУ\" гарантирована без дополнительных конвертаций."},
                    {
                        "Как работать по сети?",
                        "1. Разместите файл базы данных (*.db3) на сетевом ресурсе \n2. Укажите путь к нему в настройках подключения\n3. Режим WAL включен по умолчанию для многопользовательской работы"},
                    {
                        "Нужны ли права администратора?",
                        "Нет. Программа работает под любой учетной записью независимо от места установки."},
                    {
                        "Поддерживается ли импорт DBF?",
                        "Нет. Используйте только XML-форматы для импорта данных."},
                    {
                        "Как сообщить об ошибке?",
                        "Заполните форму в меню: Сервис - Поддержка \"Документы ПУ\""},
                };

                foreach (KeyValuePair<string, string> entry in dict)
                {
                    // Faq starts null, and concatenating null gives an empty string, so the first
                    // entry needs no setup. Each pair becomes a bullet with the question, a blank
                    // line, the answer, then two blank lines before the next bullet. Every += goes
                    // through the setter, so one notification is raised per entry.
                    Faq += "•" + entry.Key + "\n" + "\n" + entry.Value + "\n" + "\n" + "\n";
                }
            }
            catch (Exception ex)
            {
                log.LogError(this.GetType().Name + "_" + MethodBase.GetCurrentMethod().Name + "_" + ex.Message);
                return;
            }
        }

        public string Faq
        {
            get => _Faq;
            set
            {
                _Faq = value;
                OnPropertyChanged(nameof(Faq));
            }
        }
    }
}
