/*
 * Builds the XML element for one period of service (СтажевыйПериод), with an optional list of
 * preferential components (ЛьготныйСтаж) under it. The internal constructor loads every lookup
 * table in full, plus the preferential rows of the given period IDs, into fields.
 * createStajElement then reads only those in-memory lists, except for one navigation property, so
 * the lists must be filled before it is called. Each call returns a new, unattached XElement;
 * placing it in a document is up to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using System.Runtime.CompilerServices;
using System.Linq.Dynamic.Core;
using PU.Models;
using PU.ViewModels.FormsRSW1_2014;
using System.Xml.Linq;
using Avalonia.Markup.Xaml.Templates;
using System.Reflection.PortableExecutable;
using System.Data;
using System.Security.Policy;
using System.Data.Common;
using System.Net.Http;
using System.ComponentModel.Design;
using Avalonia.Controls.Notifications;

namespace PU.ViewModels.FormsRSW1_2014
{
    public partial class CreateXmlPack_RSW2014ViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// A writer of СтажевыйПериод elements only, for forms written outside this window (SPW-2):
        /// the lookups and the preferential rows of the given periods are read from its own db.
        /// </summary>
        internal CreateXmlPack_RSW2014ViewModel(List<long> stajOsnIDs)
        {
            // Fills the lookup lists first; every code that createStajElement writes is resolved
            // from them with First, which throws InvalidOperationException when an ID has no
            // match.
            loadStajLists();
            // Only rows whose StajOsnID is in stajOsnIDs are kept, so a period outside that list
            // is written with no preferential components at all.
            stajLgot_list = db.StajLgot.Where(x => stajOsnIDs.Contains(x.StajOsnID)).ToList();
        }

        /// <summary>The lookups a СтажевыйПериод element is written from.</summary>
        private void loadStajLists()
        {
            TerrUsl_list = db.TerrUsl.ToList();
            OsobUslTruda_list = db.OsobUslTruda.ToList();
            KodVred_2_list = db.KodVred_2.ToList();
            IschislStrahStajOsn_list = db.IschislStrahStajOsn.ToList();
            IschislStrahStajDop_list = db.IschislStrahStajDop.ToList();
            UslDosrNazn_list = db.UslDosrNazn.ToList();
        }

        /// <summary>
        /// i becomes the period's НомерСтроки as given. DateBegin and DateEnd must both be set,
        /// since casting a null DateTime? throws. The dates are formatted with ToShortDateString,
        /// so the text follows the current culture.
        /// </summary>
        internal XElement createStajElement(StajOsn staj_osn, int i) //пакет по стажу
        {
            // The sort is deferred and runs again on each enumeration, both for Count and for the
            // foreach. Every row must have Number set, or Number!.Value throws during that sort.
            IOrderedEnumerable<StajLgot> staj_lgot_lst = stajLgot_list.Where(x => x.StajOsnID == staj_osn.ID).ToList().OrderBy(x => x.Number!.Value);
            XElement el_staj_period = new XElement("СтажевыйПериод");
            el_staj_period.Add(new XElement("НомерСтроки", i),
                               new XElement("ДатаНачалаПериода", ((DateTime)staj_osn.DateBegin!).ToShortDateString()),
                               new XElement("ДатаКонцаПериода", ((DateTime)staj_osn.DateEnd!).ToShortDateString()));
            int staj_lgot_lst_count = staj_lgot_lst.Count();
            // With no preferential rows, the element has only its three children: the row number
            // and the two dates.
            if (staj_lgot_lst_count > 0)
            {
                el_staj_period.Add(new XElement("КоличествоЛьготныхСоставляющих", staj_lgot_lst_count.ToString()));
                // Components are renumbered 1, 2, 3… in the order of Number. The stored Number
                // values themselves are never written, so gaps such as 2, 5 become 1, 2.
                int number = 0;
                foreach (StajLgot staj_lgot in staj_lgot_lst)
                {
                    number++;
                    XElement el_staj_lgot = new XElement("ЛьготныйСтаж", new XElement("НомерСтроки", number));
                    // ОсобенностиУчета is added to every component even when none of the branches
                    // below fill it, so a row with no IDs and zero parameters yields an empty
                    // element.
                    XElement el_ocob_ychet = new XElement("ОсобенностиУчета");
                    if (staj_lgot.TerrUslID != null)
                    {
                        var terr_code = TerrUsl_list.First(x => x.ID == staj_lgot.TerrUslID!.Value).Code;
                        el_ocob_ychet.Add(new XElement("ТерриториальныеУсловия", new XElement("ОснованиеТУ", terr_code)));
                        // The code must be non-empty for Substring. Codes starting with "Ч" never
                        // get a coefficient. Any other code gets one only when it is set and non-zero.
                        if (terr_code.Substring(0, 1) != "Ч")
                        {
                            if ((staj_lgot.TerrUslKoef ?? 0M) != 0M)
                            {
                                el_ocob_ychet.Element("ТерриториальныеУсловия")!.Add(new XElement("Коэффициент", PU.Classes
                                .Utils.decToStr(staj_lgot.TerrUslKoef!.Value)));
                            }
                        }
                    }
                    // Children of ОсобенностиУчета are added in a fixed order: territorial,
                    // special conditions, computed service, ДекретДети, then ВыслугаЛет.
                    if (staj_lgot.OsobUslTrudaID != null) // Если присутствует Особые Условия Труда
                    {
                        XElement el_ocob_usl_tryda = new XElement("ОсобыеУсловияТруда", new XElement("ОснованиеОУТ", OsobUslTruda_list.First(x => x.ID == staj_lgot.OsobUslTrudaID!.Value).Code));
                        // ПозицияСписка is written only inside ОсобыеУсловияТруда, so
                        // KodVred_OsnID is ignored when OsobUslTrudaID is null.
                        if (staj_lgot.KodVred_OsnID != null)
                        {
                            el_ocob_usl_tryda.Add(new XElement("ПозицияСписка", KodVred_2_list.First(x => x.ID == staj_lgot.KodVred_OsnID!.Value).Code));
                        }
                        el_ocob_ychet.Add(el_ocob_usl_tryda);
                    }
                    // A zero parameter alone does not create ИсчисляемыйСтаж. Once the element
                    // exists, however, each inner child is checked only for null, so zeros are
                    // written. For example, Strah1Param=3 and Strah2Param=0 give ВсеМесяцы 3 and
                    // ВсеДни 0.
                    if (staj_lgot.IschislStrahStajOsnID != null ||
                        (staj_lgot.Strah1Param != null && staj_lgot.Strah1Param != 0) ||
                        (staj_lgot.Strah2Param != null && staj_lgot.Strah2Param != 0))
                    {
                        XElement el_ischisl_staj = new XElement("ИсчисляемыйСтаж");
                        if (staj_lgot.IschislStrahStajOsnID != null)
                        {
                            var ischisl_str_staj_code = IschislStrahStajOsn_list.First(x => x.ID == staj_lgot.IschislStrahStajOsnID!.Value).Code;
                            el_ischisl_staj.Add(new XElement("ОснованиеИС", ischisl_str_staj_code));
                            // For the code "ВОДОЛАЗ" the two parameters are read as hours and
                            // minutes. For any other code they are read as calendar months and
                            // days.
                            if (ischisl_str_staj_code == "ВОДОЛАЗ")
                            {
                                if (staj_lgot.Strah1Param != null || staj_lgot.Strah2Param != null)
                                {
                                    XElement vyrabot_chas = new XElement("ВыработкаВчасах");
                                    if (staj_lgot.Strah1Param != null) vyrabot_chas.Add(new XElement("Часы", staj_lgot.Strah1Param!.Value));
                                    if (staj_lgot.Strah2Param != null) vyrabot_chas.Add(new XElement("Минуты", staj_lgot.Strah2Param!.Value));
                                    el_ischisl_staj.Add(vyrabot_chas);    
                                }
                            }
                            else
                            {
                                if (staj_lgot.Strah1Param != null || staj_lgot.Strah2Param != null)
                                {
                                    XElement vyrabot_kal = new XElement("ВыработкаКалендарная");
                                    if (staj_lgot.Strah1Param != null) vyrabot_kal.Add(new XElement("ВсеМесяцы", staj_lgot.Strah1Param!.Value));
                                    if (staj_lgot.Strah2Param != null) vyrabot_kal.Add(new XElement("ВсеДни", staj_lgot.Strah2Param!.Value));
                                    el_ischisl_staj.Add(vyrabot_kal);
                                }
                            }
                        }
                        else if ((staj_lgot.Strah1Param != null && staj_lgot.Strah1Param != 0) ||
                                 (staj_lgot.Strah2Param != null && staj_lgot.Strah2Param != 0))
                        {
                            XElement vyrabot_kal = new XElement("ВыработкаКалендарная");
                            if (staj_lgot.Strah1Param != null) vyrabot_kal.Add(new XElement("ВсеМесяцы", staj_lgot.Strah1Param!.Value));
                            if (staj_lgot.Strah2Param != null) vyrabot_kal.Add(new XElement("ВсеДни", staj_lgot.Strah2Param!.Value));
                            el_ischisl_staj.Add(vyrabot_kal);
                        }
                        el_ocob_ychet.Add(el_ischisl_staj);
                    }
                    if (staj_lgot.IschislStrahStajDopID != null)
                    {
                        el_ocob_ychet.Add(new XElement("ДекретДети",  IschislStrahStajDop_list.First(x => x.ID == staj_lgot.IschislStrahStajDopID!.Value).Code));
                    }
                    if (staj_lgot.UslDosrNaznID != null) // Если присутствует выслуга лет
                    {
                        XElement el_ocob_vislug_let = new XElement("ВыслугаЛет", new XElement("ОснованиеВЛ", UslDosrNazn_list.First(x => x.ID == staj_lgot.UslDosrNaznID!.Value).Code));
                        // The code is taken from the row's UslDosrNazn navigation property rather
                        // than from UslDosrNazn_list, so that property must be loaded on every row
                        // that has UslDosrNaznID set.
                        if (staj_lgot.UslDosrNazn!.Code == "27-15")
                        {
                            // For "27-15" the parameters are months and days and are checked only
                            // for null, so 0 and 0 still writes a ВыработкаКалендарная with two
                            // zero children.
                            if (staj_lgot.UslDosrNazn1Param != null || staj_lgot.UslDosrNazn2Param != null)
                            {
                                XElement vyrabot_kal = new XElement("ВыработкаКалендарная");
                                if (staj_lgot.UslDosrNazn1Param != null) vyrabot_kal.Add(new XElement("ВсеМесяцы", staj_lgot.UslDosrNazn1Param!.Value));
                                if (staj_lgot.UslDosrNazn2Param != null) vyrabot_kal.Add(new XElement("ВсеДни", staj_lgot.UslDosrNazn2Param!.Value));
                                el_ocob_vislug_let.Add(vyrabot_kal);
                            }
                        }
                        else
                        {
                            // Every other code reads the parameters as hours and minutes and needs
                            // at least one non-zero. For example, 0 hours and 30 minutes writes
                            // Часы 0 and Минуты 30, while 0 and 0 writes nothing.
                            if ((staj_lgot.UslDosrNazn1Param != null && staj_lgot.UslDosrNazn1Param != 0) ||
                                (staj_lgot.UslDosrNazn2Param != null && staj_lgot.UslDosrNazn2Param != 0))
                            {
                                XElement vyrabot_chas = new XElement("ВыработкаВчасах");
                                if (staj_lgot.UslDosrNazn1Param != null) vyrabot_chas.Add(new XElement("Часы", staj_lgot.UslDosrNazn1Param!.Value));
                                if (staj_lgot.UslDosrNazn2Param != null) vyrabot_chas.Add(new XElement("Минуты", staj_lgot.UslDosrNazn2Param!.Value));
                                el_ocob_vislug_let.Add(vyrabot_chas);
                            }
                        }
                        // ДоляСтавки always comes after the worked-time element and is skipped
                        // when the value is null or zero.
                        if (staj_lgot.UslDosrNazn3Param != null)
                        {
                            if (staj_lgot.UslDosrNazn3Param != 0) el_ocob_vislug_let.Add(new XElement("ДоляСтавки", PU.Classes.Utils.decToStr(staj_lgot.UslDosrNazn3Param!.Value)));
                        }
                        el_ocob_ychet.Add(el_ocob_vislug_let);
                    }

                    el_staj_lgot.Add(el_ocob_ychet);
                    el_staj_period.Add(el_staj_lgot);
                }
            }

            // The element is returned even when it has no preferential components.
            return el_staj_period;
        }

        
    }
}
