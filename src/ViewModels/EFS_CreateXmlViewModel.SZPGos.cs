/*
 * Builds the СЗПГос XML element for one staff member in one reporting period, and holds the
 * visibility flags the view binds to. getSZPGOSElement writes the period header, an optional
 * correction period and the insurer's organization block. It then appends one УЗиЗП element for
 * each matching row from db, reading codes from dictionary entities loaded with Include. Children
 * are appended in code order, so moving a block changes their order in the output. Setting
 * useCodCheckBox also drives isVisCodeTOPFRTextBox, so the text box appears and disappears with
 * the checkbox.
 */
using Avalonia.Controls;
using Avalonia.Threading;
using System;
using System.Linq;
using System.Linq.Expressions;
using PU.Classes;
using PU.Models;
using PU.Views;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Reactive.Subjects;
using System.Reactive;
using Microsoft.EntityFrameworkCore;
using ReactiveUI;
using System.IO.Compression;
using Avalonia;
using System.Xml.Linq;
using MimeKit;

namespace PU.ViewModels
{
    public partial class EFS_CreateXmlViewModel : ViewModelBase
    {

        public bool ShowXMLVisible
        {
            get { return _ShowXMLVisible; }
            // Raises the change notification on every assignment, even when the value is the same,
            // unlike the two properties below.
            set { this._ShowXMLVisible = value; OnPropertyChanged(nameof(ShowXMLVisible)); }
        }

        // Состояние checkBox
        public bool useCodCheckBox
        {
            get { return _useCodCheckBox; }
            set
            {

                // Returning early on an equal value stops redundant notifications and keeps the
                // text box flag from being reassigned.
                if (_useCodCheckBox == value)
                {
                    return;
                }

                _useCodCheckBox = value;
                OnPropertyChanged(nameof(useCodCheckBox));
                // Assigning through the property rather than the field makes the text box raise
                // its own notification when it follows the checkbox.
                isVisCodeTOPFRTextBox = value;
            }
        }
        // Состояние textBox
        public bool isVisCodeTOPFRTextBox
        {
            get { return _isVisCodeTOPFRTextBox; }
            set
            {

                if (_isVisCodeTOPFRTextBox == value)
                {
                    return;
                }

                _isVisCodeTOPFRTextBox = value;
                OnPropertyChanged(nameof(isVisCodeTOPFRTextBox));
            }
        }


        //создание узла СЗПГос
        XElement getSZPGOSElement(FormsZP_Razd_1 period, Staff staffitem, XNamespace pfr, XNamespace УТ2, XNamespace ЕФС, XNamespace ВС2)
        {
            // Only the reporting period and Type are written here; organization and worker blocks
            // are appended after it.
            XElement SZPGOS = new XElement(pfr + "СЗПГос",
                new XElement(pfr + "ОтчетныйПериод",
                    new XElement(pfr + "Месяц", period.Month),
                    new XElement(pfr + "Год", period.Year)
                    ),
                new XElement(pfr + "Тип", period.Type)
                );

            // The correction period is written only for types 2 and 3; a Type of 1, for example,
            // produces no КоррОтмПериод.
            if (period.Type == 2 || period.Type == 3)
            {
                SZPGOS.Add(new XElement(pfr + "КоррОтмПериод",
                    new XElement(pfr + "Месяц", period.Month_KO),
                    new XElement(pfr + "Год", period.Year_KO)
                    ));
            }

            // КодКТО is always written. ТОСП and OID are added only when they are not null, empty
            // or whitespace.
            XElement organization = new XElement(pfr + "Организация", new XElement(ЕФС + "КодКТО", EFS.Insurer.DictionaryOrgType.Code));
            if (!string.IsNullOrWhiteSpace(EFS.Insurer.TOSP))
            {
                organization.Add(new XElement(pfr + "ТОСП", EFS.Insurer.TOSP));
            }
            if (!string.IsNullOrWhiteSpace(EFS.Insurer.OID))
            {
                organization.Add(new XElement(pfr + "OID", EFS.Insurer.OID));
            }

            SZPGOS.Add(organization);

            // Rows are matched through their FormsZP_Razd_1_Staff link on both the period ID and
            // the staff ID. The Include calls load payments with their DictionaryViplati, union
            // rows, department, category, assessment, KY and post, so the .Code reads below use
            // loaded entities. When no row matches, the result holds only the header and
            // organization.
            foreach (var worker in db.FormsZP_Razd_1_ZP.Include(x => x.FormsZP_Razd_1_ZP_vipl).ThenInclude(x => x.DictionaryViplati).Include(x => x.FormsZP_Razd_1_ZP_souz).Include(x => x.Department).Include(x => x.DictionaryCategory).Include(x => x.SpecOcenkaUslTruda).Include(x => x.DictionaryKY).Include(x => x.DictionaryPost).Where(x => x.FormsZP_Razd_1_Staff.FormsZP_Razd_1_ID == period.ID && x.FormsZP_Razd_1_Staff.StaffID == staffitem.ID))
            {
                //узел УЗиЗП
                XElement UZiZP = new XElement(pfr + "УЗиЗП",
                    new XElement(pfr + "Период",
                        new XElement(УТ2 + "С", worker.FormsZP_Razd_1_Staff.Period_S.ToString("yyyy-MM-dd")),
                        new XElement(УТ2 + "По", worker.FormsZP_Razd_1_Staff.Period_PO.ToString("yyyy-MM-dd"))
                        )
                        );
                // The department name is trimmed. OID is skipped only when it is null or empty, so
                // a whitespace-only OID is still written, trimmed.
                XElement SP = new XElement(pfr + "СтруктурноеПодразделение",
                        new XElement(pfr + "Наименование", worker.Department.Name.Trim()));
                if (!string.IsNullOrEmpty(worker.Department.OID))
                {
                    SP.Add(new XElement(pfr + "OID", worker.Department.OID.Trim()));
                }
                UZiZP.Add(SP);
                UZiZP.Add(new XElement(ЕФС + "КодДолжности", worker.DictionaryPost.Code));
                UZiZP.Add(new XElement(ЕФС + "КодККП", worker.DictionaryCategory.Code));
                //определение имени учёной степени



                if (worker.FormsZP_Razd_1_ZP_zvan.Count() > 0)
                {
                    // Only the first title entry is used. Each sub-element is optional, and the
                    // academic and honorary codes are read only when their IDs are set.
                    var zvan = worker.FormsZP_Razd_1_ZP_zvan.First();
                    XElement ZVAN = new XElement(pfr + "Звание");

                    if (!string.IsNullOrEmpty(zvan.Zvan))
                    {
                        ZVAN.Add(new XElement(pfr + "УченаяСтепень", zvan.Zvan));
                    }

                    if (zvan.UchID != null)
                    {
                        ZVAN.Add(new XElement(ЕФС + "КодУчЗвание", zvan.DictionaryZvUch.Code));


                    }
                    if (zvan.PochID != null)
                    {
                        ZVAN.Add(new XElement(ЕФС + "ПчЗвание", zvan.DictionaryZvPoch.Code));
                    }
                    UZiZP.Add(ZVAN);
                }
                else
                {
                    // With no title entries, a НетЗваний element with value 0 is written in place
                    // of real data.
                    UZiZP.Add(new XElement(pfr + "Звание", new XElement(pfr + "НетЗваний", 0)));
                }

                // Each union row gives one СоУЗ element. When there are none, a single СоУЗ with
                // code "0" and value 0 is written instead.
                if (worker.FormsZP_Razd_1_ZP_souz.Count() > 0)
                {
                    foreach (var souz in worker.FormsZP_Razd_1_ZP_souz)
                    {
                        UZiZP.Add(new XElement(pfr + "СоУЗ",
                        new XElement(pfr + "Код", souz.Code),
                        new XElement(pfr + "Значение", souz.Num)
                        ));
                    }
                }
                else
                {
                    UZiZP.Add(new XElement(pfr + "СоУЗ",
                     new XElement(pfr + "Код", "0"),
                     new XElement(pfr + "Значение", 0)
                     ));
                }



                UZiZP.Add(new XElement(pfr + "Договор",
                new XElement(pfr + "Вид", worker.Deal_Type),
                new XElement(pfr + "Срок", worker.Deal_Time)));


                // A null Level is replaced with 0 on the loaded entity itself, so the object keeps
                // 0 after this method and the XML shows 0.
                if (worker.Level == null)
                {
                    worker.Level = 0;
                }



                // Вредность falls back to "0" when VredID is null; otherwise it uses the code of
                // the loaded SpecOcenkaUslTruda.
                XElement MonthPayment = new XElement(pfr + "Квалификация",
                        new XElement(ЕФС + "КодКУ", worker.DictionaryKY.Code),
                        new XElement(pfr + "Уровень", worker.Level),
                        new XElement(pfr + "Вредность", worker.VredID == null ? "0" : worker.SpecOcenkaUslTruda.Code),
                        new XElement(pfr + "Аттестация", worker.Attestat),
                        new XElement(pfr + "ШтатЕд", worker.StatEd),
                        new XElement(pfr + "СистемаОплаты", worker.SysOplat)
                        );
                // When all payments share one Fixed value, a single РазмерФЧ is written. With
                // Fixed values 5000, 6000, 5000 there are two distinct values, so three elements
                // are written, repeats included. With no payments the distinct count is 0, so no
                // РазмерФЧ is written.
                if (worker.FormsZP_Razd_1_ZP_vipl.Select(x => x.Fixed).Distinct().Count() == 1)
                {
                    MonthPayment.Add(
                    new XElement(pfr + "РазмерФЧ", Utils.decToStr(worker.FormsZP_Razd_1_ZP_vipl.Select(x => x.Fixed).Distinct().First()))
                    );
                }
                else
                {
                    foreach (var fx in worker.FormsZP_Razd_1_ZP_vipl.Select(x => x.Fixed))
                    {
                        MonthPayment.Add(
                         new XElement(pfr + "РазмерФЧ", Utils.decToStr(fx))
                         );
                    }
                }

                // Norm and actual hours go through Utils.decToStr, the same formatter used for
                // every decimal in this element.
                MonthPayment.Add(
                new XElement(pfr + "РабВремяНорма", Utils.decToStr(worker.RabNorm)),
                new XElement(pfr + "РабВремяФакт", Utils.decToStr(worker.RabFakt)));

                // Each special-hours row becomes one КолСпецЧасовРаб element. With none, a
                // placeholder with code "0" and count 0 is written.
                if (worker.FormsZP_Razd_1_ZP_schr.Count() > 0)
                {
                    foreach (var schr in worker.FormsZP_Razd_1_ZP_schr)
                    {
                        MonthPayment.Add(new XElement(pfr + "КолСпецЧасовРаб",
                            new XElement(pfr + "КодСпецЧ", schr.Code),
                            new XElement(pfr + "КоличСпецЧ", schr.Count)
                            ));
                    }
                }
                else
                {
                    MonthPayment.Add(new XElement(pfr + "КолСпецЧасовРаб",
                               new XElement(pfr + "КодСпецЧ", "0"),
                               new XElement(pfr + "КоличСпецЧ", 0)
                               ));
                }

                // itog adds up every payment while its element is written. Payments of 30000 and
                // 5000 give Итого 35000, and with no payments Итого is 0.
                decimal itog = 0;
                foreach (var vipl in worker.FormsZP_Razd_1_ZP_vipl)
                {

                    MonthPayment.Add(new XElement(pfr + "СведОЗаработПлате",
                    new XElement(ЕФС + "КодВыплаты", vipl.DictionaryViplati.Code),
                    new XElement(pfr + "Сумма", Utils.decToStr(vipl.Sum))
                    ));
                    itog = itog + vipl.Sum;
                }
                MonthPayment.Add(new XElement(pfr + "Итого", Utils.decToStr(itog)));

                UZiZP.Add(MonthPayment);


                // The Exclude flag of the staff link is written as it is stored.
                UZiZP.Add(new XElement(pfr + "РабНеВклРасчЧисл", worker.FormsZP_Razd_1_Staff.Exclude));

                SZPGOS.Add(UZiZP);



            }

            // The element is returned detached; the caller decides where to attach it in the
            // document.
            return SZPGOS;
        }


    }


}
