/*
 * Reads a batch of XML files on a background worker and sorts each one by the element names it
 * contains. It pulls summary fields (type, registration number, document count, insurer, format
 * version) into an XMLGridInfo, checks the document against one or two XSD files, and adds each
 * accepted file to Files on the UI thread. For each file, namespace declarations and element
 * namespaces are stripped first, so every later lookup can use plain local names. The first
 * element seen for each name, and a count per name, then drive the choice of type and schema.
 * Messages from loading, sorting and schema checks go into errBox, and ProgressValue raises a
 * change notice only for steps above 0.01.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Avalonia.Threading;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        /// <summary>
        /// DoWork handler for a BackgroundWorker, so it runs off the UI thread. UI-bound work is
        /// either passed to SetProgressUI or dispatched to the UI thread near the end of each
        /// iteration. Each file is handled in its own pass of the loop, with fresh locals, so one
        /// failing file does not stop the rest.
        /// </summary>
        private void loadToGrid(object sender, DoWorkEventArgs e)
        {
            // A List<string> argument selects the files. Any other argument, or null, falls back
            // to a ToList snapshot of fileList, so later changes to fileList do not affect the
            // running loop.
            var lst = (e.Argument as List<string>) ?? fileList.ToList();
            int cntFiles = lst.Count;
            int curFile = 0;

            foreach (var file in lst)
            {
                curFile++;
                // One file (or none, in which case the loop never runs) takes the first call
                // shape. Several files get a percentage and an "n of m" label instead.
                if (cntFiles <= 1)
                {
                    SetProgressUI(0, true, true, "Чтение файла: " + Path.GetFileName(file) + "...", true);
                }
                else
                {
                    // The percentage counts only finished files. With 3 files, the second file
                    // shows (1/3)*100 = 33.33, rounded to 33.3, and the first file shows 0. This
                    // loop never reports 100.
                    var percent = Math.Round((((double)(curFile - 1) / cntFiles) * 100), 1);
                    SetProgressUI(percent, false, true, $"Чтение файла {curFile} из {cntFiles}: " + Path.GetFileName(file), true);
                }

                // These are reset for every file. doc stays null if loading throws, which later
                // skips validation. checkType 0 means two schema passes and 1 means only the
                // namespaced pass.
                XDocument doc = null;
                XMLGridInfo gridItem = new XMLGridInfo();
                string schemaPath = "";
                bool erBox = false;
                int checkType = 0;
                try
                {
                    doc = LoadXmlDocument(file);

                    Dictionary<string, XElement> eleTag = new Dictionary<string, XElement>(64);
                    Dictionary<string, int> tagCounts = new Dictionary<string, int>(64);

                    XElement rootEl = doc.Root;

                    // One pass over every element does three jobs: it clears namespace
                    // declarations, drops element namespaces, and records the first element and
                    // the count for each local name. All lookups below rely on this stripped form.
                    foreach (var element in doc.Descendants())
                    {
                        // The root keeps its namespace-declaration attributes. Only nested
                        // elements lose theirs.
                        if (element != rootEl && element.HasAttributes)
                        {
                            // The matching attributes are copied to a list before removal, so
                            // removing them does not disturb the attribute enumeration.
                            var attrs = element.Attributes().Where(a => a.IsNamespaceDeclaration).ToList();
                            for (int i = 0; i < attrs.Count; i++) attrs[i].Remove();
                        }

                        string name = element.Name.LocalName;
                        // Assigning the bare string gives a name with no namespace. This lets
                        // plain-name calls such as Element("ЗаголовокФайла") match elements that
                        // were namespaced in the file.
                        if (element.Name.Namespace != XNamespace.None) element.Name = name;
                        // Only the first element of each name in document order is kept. Later
                        // duplicates are counted but never stored.
                        if (!eleTag.ContainsKey(name)) eleTag[name] = element;

                        tagCounts.TryGetValue(name, out int old);
                        tagCounts[name] = old + 1;
                    }


                    // Returns 0 for a name that never appeared, so the summed counts below need no
                    // presence checks.
                    int GetCount(string name) => tagCounts.TryGetValue(name, out var c) ? c : 0;

                    // True when either of these two tags appears anywhere in the document. Most of
                    // the later branches are tried only when it is true.
                    bool UFA = tagCounts.ContainsKey("ЭДПФР") || tagCounts.ContainsKey("ЭДСФР");

                    // This is the starting point for the first six branches. If the root has no
                    // such child, el is null and their next Element call throws into the catch
                    // below.
                    XElement el = doc.Root.Element("ПачкаВходящихДокументов");

                    // The branches are tested in order and the first match wins. A file containing
                    // markers for several types is classified by the earliest matching branch.
                    if (tagCounts.ContainsKey("РАСЧЕТ_ПО_СТРАХОВЫМ_ВЗНОСАМ_НА_ОПС_И_ОМС_ПЛАТЕЛЬЩИКАМИ_ПРОИЗВОДЯЩИМИ_ВЫПЛАТЫ_ФЛ_2014"))
                    {
                        gridItem.Type = "РСВ 2014";
                        el = el.Element("РАСЧЕТ_ПО_СТРАХОВЫМ_ВЗНОСАМ_НА_ОПС_И_ОМС_ПЛАТЕЛЬЩИКАМИ_ПРОИЗВОДЯЩИМИ_ВЫПЛАТЫ_ФЛ_2014");
                        // Required fields are read through .Value with no null check. A missing
                        // element throws, and the catch reports the file as failed to load.
                        gridItem.RegNum = el.Element("РегистрационныйНомерПФР").Value;
                        gridItem.CntDoc = 1;
                        // Slots left unassigned stay null, and concatenating null yields "". With
                        // neither an organisation name nor a person block, Insurer is "". With a
                        // surname "A", no first name and a patronymic "C", it is "A" + "" + " C" =
                        // "A C".
                        var strName = new string[3];
                        if (el.Element("НаименованиеОрганизации") != null)
                            strName[0] = el.Element("НаименованиеОрганизации").Value;
                        else if (el.Element("ФИОфизическогоЛица") != null)
                        {
                            strName[0] = el.Element("ФИОфизическогоЛица").Element("Фамилия") != null ? el.Element("ФИОфизическогоЛица").Element("Фамилия").Value : "";
                            strName[1] = el.Element("ФИОфизическогоЛица").Element("Имя") != null ? " " + el.Element("ФИОфизическогоЛица").Element("Имя").Value : "";
                            strName[2] = el.Element("ФИОфизическогоЛица").Element("Отчество") != null ? " " + el.Element("ФИОфизическогоЛица").Element("Отчество").Value : "";
                        }
                        gridItem.Insurer = strName[0] + strName[1] + strName[2];
                        gridItem.Version = doc.Root.Element("ЗаголовокФайла").Element("ВерсияФормата").Value;
                    }
                    else if (tagCounts.ContainsKey("РАСЧЕТ_ПО_СТРАХОВЫМ_ВЗНОСАМ_НА_ОПС_И_ОМС_ПЛАТЕЛЬЩИКАМИ_ПРОИЗВОДЯЩИМИ_ВЫПЛАТЫ_ФЛ_2015"))
                    {
                        gridItem.Type = "РСВ 2015";
                        el = el.Element("РАСЧЕТ_ПО_СТРАХОВЫМ_ВЗНОСАМ_НА_ОПС_И_ОМС_ПЛАТЕЛЬЩИКАМИ_ПРОИЗВОДЯЩИМИ_ВЫПЛАТЫ_ФЛ_2015");
                        gridItem.RegNum = el.Element("РегистрационныйНомерПФР").Value;
                        gridItem.CntDoc = 1;
                        var strName = new string[3];
                        if (el.Element("НаименованиеОрганизации") != null)
                            strName[0] = el.Element("НаименованиеОрганизации").Value;
                        else if (el.Element("ФИОфизическогоЛица") != null)
                        {
                            strName[0] = el.Element("ФИОфизическогоЛица").Element("Фамилия") != null ? el.Element("ФИОфизическогоЛица").Element("Фамилия").Value : "";
                            strName[1] = el.Element("ФИОфизическогоЛица").Element("Имя") != null ? " " + el.Element("ФИОфизическогоЛица").Element("Имя").Value : "";
                            strName[2] = el.Element("ФИОфизическогоЛица").Element("Отчество") != null ? " " + el.Element("ФИОфизическогоЛица").Element("Отчество").Value : "";
                        }
                        gridItem.Insurer = strName[0] + strName[1] + strName[2];
                        gridItem.Version = doc.Root.Element("ЗаголовокФайла").Element("ВерсияФормата").Value;
                    }
                    else if (tagCounts.ContainsKey("СВЕДЕНИЯ_ПО_ПАЧКЕ_ДОКУМЕНТОВ_РАЗДЕЛА_6"))
                    {
                        gridItem.Type = "ПФР 2014";
                        el = el.Element("СВЕДЕНИЯ_ПО_ПАЧКЕ_ДОКУМЕНТОВ_РАЗДЕЛА_6").Element("СоставительПачки");
                        gridItem.RegNum = el.Element("РегистрационныйНомер").Value;
                        // Counts only direct children of the packet element with this name, not
                        // nested ones.
                        gridItem.CntDoc = doc.Root.Element("ПачкаВходящихДокументов").Elements("СВЕДЕНИЯ_О_СУММЕ_ВЫПЛАТ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ").Count();
                        // Prefers the full organisation name, then the short name, then "".
                        gridItem.Insurer = el.Element("НаименованиеОрганизации") != null ? el.Element("НаименованиеОрганизации").Value : (el.Element("НаименованиеКраткое") != null ? el.Element("НаименованиеКраткое").Value : "");

                        gridItem.Version = doc.Root.Element("ЗаголовокФайла").Element("ВерсияФормата").Value;
                    }
                    else if (tagCounts.ContainsKey("СВЕДЕНИЯ_О_СТРАХОВОМ_СТАЖЕ_ЗЛ_ДЛЯ_УСТАНОВЛЕНИЯ_ПЕНСИИ"))
                    {
                        gridItem.Type = "СПВ-2 2014";
                        el = el.Element("СВЕДЕНИЯ_О_СТРАХОВОМ_СТАЖЕ_ЗЛ_ДЛЯ_УСТАНОВЛЕНИЯ_ПЕНСИИ");
                        gridItem.RegNum = el.Element("РегистрационныйНомер").Value;
                        gridItem.CntDoc = doc.Root.Element("ПачкаВходящихДокументов").Elements("СВЕДЕНИЯ_О_СТРАХОВОМ_СТАЖЕ_ЗЛ_ДЛЯ_УСТАНОВЛЕНИЯ_ПЕНСИИ").Count();
                        // No null check here, so a file without this element fails to load.
                        gridItem.Insurer = el.Element("НаименованиеКраткое").Value;
                        gridItem.Version = doc.Root.Element("ЗаголовокФайла").Element("ВерсияФормата").Value;
                    }
                    else if (tagCounts.ContainsKey("ВХОДЯЩАЯ_ОПИСЬ_ПО_СТРАХОВЫМ_ВЗНОСАМ") && eleTag.TryGetValue("ТипДокумента", out var ett) && ett.Value == "СВЕДЕНИЯ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ")
                    {
                        gridItem.Type = "СЗВ-6";
                        el = el.Element("ВХОДЯЩАЯ_ОПИСЬ_ПО_СТРАХОВЫМ_ВЗНОСАМ").Element("СоставительПачки");
                        gridItem.RegNum = el.Element("РегистрационныйНомер").Value;
                        gridItem.CntDoc = doc.Root.Element("ПачкаВходящихДокументов").Elements("СВЕДЕНИЯ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ").Count();
                        gridItem.Insurer = el.Element("НаименованиеОрганизации") != null ? el.Element("НаименованиеОрганизации").Value : (el.Element("НаименованиеКраткое") != null ? el.Element("НаименованиеКраткое").Value : "");

                        gridItem.Version = doc.Root.Element("ЗаголовокФайла").Element("ВерсияФормата").Value;
                    }
                    else if (tagCounts.ContainsKey("ВХОДЯЩАЯ_ОПИСЬ_ПО_СУММАМ_ВЫПЛАТ_И_ПО_СТРАХОВЫМ_ВЗНОСАМ") && eleTag.TryGetValue("ТипДокумента", out var ett1) && ett1.Value == "СВЕДЕНИЯ_О_СУММЕ_ВЫПЛАТ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ")
                    {
                        gridItem.Type = "СЗВ-6-4";
                        el = el.Element("ВХОДЯЩАЯ_ОПИСЬ_ПО_СУММАМ_ВЫПЛАТ_И_ПО_СТРАХОВЫМ_ВЗНОСАМ").Element("СоставительПачки");
                        gridItem.RegNum = el.Element("РегистрационныйНомер").Value;
                        gridItem.CntDoc = doc.Root.Element("ПачкаВходящихДокументов").Elements("СВЕДЕНИЯ_О_СУММЕ_ВЫПЛАТ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ").Count();
                        gridItem.Insurer = el.Element("НаименованиеОрганизации") != null ? el.Element("НаименованиеОрганизации").Value : (el.Element("НаименованиеКраткое") != null ? el.Element("НаименованиеКраткое").Value : "");
                        gridItem.Version = doc.Root.Element("ЗаголовокФайла").Element("ВерсияФормата").Value;
                    }
                    else if (tagCounts.ContainsKey("РСВ2_2014"))
                    {
                        // Taken from the first element of that name anywhere in the document, not
                        // from under the packet element. This branch is tried whether or not UFA
                        // is set.
                        el = eleTag["РСВ2_2014"];
                        gridItem.Type = "РСВ-2 2014";
                        gridItem.RegNum = el.Element("РегНомерПФР").Value;
                        gridItem.CntDoc = 1;
                        // A missing ФИО element leaves el null, so the next Element call throws
                        // into the catch.
                        el = el.Element("ФИО");
                        string strName = el.Element("Фамилия") != null ? el.Element("Фамилия").Value : "";
                        strName += el.Element("Имя") != null ? " " + el.Element("Имя").Value : "";
                        strName += el.Element("Отчество") != null ? " " + el.Element("Отчество").Value : "";
                        gridItem.Insurer = strName;
                        gridItem.Version = "";
                        // These later branches set checkType 1, so only the namespaced schema pass
                        // runs for them.
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("РСВ-2"))
                    {
                        el = eleTag["РСВ-2"];
                        gridItem.Type = "РСВ-2 2015";

                        // Searches all descendants instead of only direct children, so the
                        // registration number is found at any depth. Because names were stripped
                        // earlier, LocalName equals the full name.
                        var reg = el.Descendants().FirstOrDefault(x => x.Name.LocalName == "РегНомерПФР");

                        gridItem.RegNum = reg != null ? reg.Value : "";
                        gridItem.CntDoc = 1;
                        el = el.Element("ФИО");
                        var surname = el.Descendants().FirstOrDefault(x => x.Name.LocalName == "Фамилия");
                        var name = el.Descendants().FirstOrDefault(x => x.Name.LocalName == "Имя");
                        var family = el.Descendants().FirstOrDefault(x => x.Name.LocalName == "Отчество");
                        string strName = surname != null ? surname.Value : "";
                        strName += name != null ? " " + name.Value : "";
                        strName += family != null ? " " + family.Value : "";
                        gridItem.Insurer = strName;
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("РВ-3"))
                    {
                        el = eleTag["РВ-3"];
                        gridItem.Type = "РВ-3 2015";
                        gridItem.RegNum = el.Element("РегНомерПФР").Value;
                        gridItem.CntDoc = 1;
                        gridItem.Insurer = el.Element("НаименованиеОрганизации") != null ? el.Element("НаименованиеОрганизации").Value : "";
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("СЗВ-М"))
                    {
                        // The indexer throws KeyNotFoundException when no Страхователь element
                        // exists. The catch turns that into a load error.
                        el = eleTag["Страхователь"];
                        gridItem.Type = "СЗВ-М 2016";
                        gridItem.RegNum = el.Element("РегНомер").Value;
                        // The document count is the number of ЗЛ elements anywhere in the file.
                        gridItem.CntDoc = GetCount("ЗЛ");
                        gridItem.Insurer = el.Element("НаименованиеКраткое") != null ? el.Element("НаименованиеКраткое").Value : "";
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("ОДВ-1") && tagCounts.ContainsKey("СЗВ-СТАЖ"))
                    {
                        el = eleTag["Страхователь"];
                        gridItem.Type = "ОДВ-1 СЗВ-СТАЖ";
                        gridItem.RegNum = el.Element("РегНомер").Value;
                        gridItem.CntDoc = GetCount("ЗЛ");
                        gridItem.Insurer = el.Element("Наименование") != null ? el.Element("Наименование").Value : "";
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("ОДВ-1") && tagCounts.ContainsKey("СЗВ-ИСХ"))
                    {
                        el = eleTag["Страхователь"];
                        gridItem.Type = "ОДВ-1 СЗВ-ИСХ";
                        gridItem.RegNum = el.Element("РегНомер").Value;
                        // Here the count is of the СЗВ-ИСХ elements themselves, not of ЗЛ.
                        gridItem.CntDoc = GetCount("СЗВ-ИСХ");
                        gridItem.Insurer = el.Element("Наименование") != null ? el.Element("Наименование").Value : "";
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("ОДВ-1") && tagCounts.ContainsKey("СЗВ-КОРР"))
                    {
                        el = eleTag["Страхователь"];
                        gridItem.Type = "ОДВ-1 СЗВ-КОРР";
                        gridItem.RegNum = el.Element("РегНомер").Value;
                        gridItem.CntDoc = GetCount("ЗЛ");
                        gridItem.Insurer = el.Element("Наименование") != null ? el.Element("Наименование").Value : "";
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("РСОР"))
                    {
                        // Both civil-registry branches take the first ЭДПФР element and leave
                        // RegNum empty. The insurer comes from the Составитель element under
                        // СлужебнаяИнформация.
                        el = eleTag["ЭДПФР"];
                        gridItem.Type = "ЗАГС РОЖД";
                        gridItem.RegNum = "";
                        gridItem.CntDoc = GetCount("СведенияОРождении");
                        gridItem.Insurer = el.Element("СлужебнаяИнформация").Element("Составитель") != null ? el.Element("СлужебнаяИнформация").Element("Составитель").Value : "";
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("РСОС"))
                    {
                        el = eleTag["ЭДПФР"];
                        gridItem.Type = "ЗАГС СМЕРТ";
                        gridItem.RegNum = "";
                        gridItem.CntDoc = GetCount("СведенияОСмерти");
                        gridItem.Insurer = el.Element("СлужебнаяИнформация").Element("Составитель") != null ? el.Element("СлужебнаяИнформация").Element("Составитель").Value : "";
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("ЕФС-1"))
                    {
                        el = eleTag["Страхователь"];
                        gridItem.Type = "ЕФС-1";
                        gridItem.RegNum = el.Element("РегНомер").Value;
                        // Sums the counts of six form types. For example, 2 СЗВ-ТД, 1 ДСВ and
                        // nothing else gives 3; names that never appear add 0.
                        gridItem.CntDoc = GetCount("СЗВ-ТД") + GetCount("СЗВ-СТАЖ") + GetCount("СЗПГос") + GetCount("ДНП") + GetCount("ДСВ") + GetCount("ОСС");
                        gridItem.Insurer = el.Element("Наименование") != null ? el.Element("Наименование").Value : "";
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("СЗВ-ДСО"))
                    {
                        el = eleTag["Работодатель"];
                        gridItem.Type = "СЗВ-ДСО";
                        gridItem.RegNum = el.Element("РегНомер").Value;
                        gridItem.CntDoc = GetCount("ЗЛ");
                        gridItem.Insurer = el.Element("НаименованиеОрганизации") != null ? el.Element("НаименованиеОрганизации").Value : "";
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (UFA && tagCounts.ContainsKey("СЗВ-ТД"))
                    {
                        el = eleTag["Работодатель"];
                        gridItem.Type = "СЗВ-ТД";
                        gridItem.RegNum = el.Element("РегНомер").Value;
                        gridItem.CntDoc = GetCount("ЗЛ");
                        gridItem.Insurer = el.Element("НаименованиеОрганизации") != null ? el.Element("НаименованиеОрганизации").Value : "";
                        gridItem.Version = "";
                        checkType = 1;
                    }
                    else if (tagCounts.ContainsKey("РеестрДСВ"))
                    {
                        gridItem.Type = "ДСВ-3";
                        gridItem.RegNum = eleTag.TryGetValue("РегистрационныйНомер", out var tempEle) ? tempEle.Value : "";
                        gridItem.CntDoc = GetCount("РЕЕСТР_ДСВ_РАБОТОДАТЕЛЬ");
                        gridItem.Insurer = eleTag.TryGetValue("НаименованиеКраткое", out var tempEle1) ? tempEle1.Value : "";
                        gridItem.Version = eleTag.TryGetValue("ВерсияФормата", out var tempEle2) ? tempEle2.Value : "";
                        checkType = 1;
                    }

                    // Reached only when nothing above threw.
                    gridItem.CntImported = 0;
                }
                catch (Exception ex)
                {
                    errBox.Add("Не удалось загрузить файл: " + Path.GetFileName(file) + ". По причине: " + ex.Message);
                    erBox = true;
                }

                // Also runs after an exception. If loading itself threw, Type is still empty and
                // the file gets both the load message and this one.
                if (String.IsNullOrEmpty(gridItem.Type))
                {
                    errBox.Add("Не удалось определить тип данных импортируемого файла: " + Path.GetFileName(file));
                    erBox = true;
                }

                // errAr records, for each pass index (0 = no namespace, 1 = namespaced), whether
                // that pass reported anything. errListTemp holds their messages until the outcome
                // is known.
                bool[] errAr = new bool[2];
                List<string> errListTemp = new List<string>();
                // With checkType 0 this runs i = 0 and i = 1. With checkType 1 it runs only i = 1.
                for (var i = checkType; i <= 1; i++)
                {
                    // The default namespace for each pass. Several cases below replace it with a
                    // fixed one.
                    var namespaceStr = i == 0 ? "" : "http://schema.pfr.ru";
                    // Types with no case here keep schemaPath as "" (it is reset for every file).
                    // schFile then names the Schemas folder itself, File.Exists returns false for
                    // a folder, and validation is skipped, so those files are accepted unchecked.
                    switch (gridItem.Type)
                    {
                        case "РСВ 2014":
                            schemaPath = i == 0 ? Path.Combine("CheckPfr", "РСВ2014.xsd") : Path.Combine("CheckXml", "док_РАСЧЕТ_ПО_СТРАХОВЫМ_ВЗНОСАМ_НА_ОПС_И_ОМС_ПЛАТЕЛЬЩИКАМИ_ПРОИЗВОДЯЩИМИ_ВЫПЛАТЫ_ФЛ_2014.XSD");
                            break;
                        case "РСВ 2015":
                            // The same schema file is used on both passes. Only the namespace
                            // passed to Add differs between the passes.
                            schemaPath = Path.Combine("CheckPfr", "РСВ2015.xsd");
                            break;
                        case "ПФР 2014":
                            schemaPath = i == 0 ? Path.Combine("CheckPfr", "РСВ2014_Раздел6.XSD") : Path.Combine("CheckXml", "опись_СВЕДЕНИЯ_О_СУММЕ_ВЫПЛАТ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ.XSD");
                            break;
                        case "СПВ-2 2014":
                            schemaPath = i == 0 ? Path.Combine("CheckPfr", "SPV_2.XSD") : Path.Combine("CheckXml", "док_СВЕДЕНИЯ_О_СТРАХОВОМ_СТАЖЕ_ЗЛ_ДЛЯ_УСТАНОВЛЕНИЯ_ПЕНСИИ.XSD");
                            break;
                        case "РСВ-2 2014":
                            schemaPath = Path.Combine("CheckXml", "ВСЗЛ", "РСВ", "РСВ-2", "РСВ-2_2014.XSD");
                            break;
                        case "РСВ-2 2015":
                            // Cases with a fixed namespace come from branches that set checkType
                            // 1, so they run only once, with this namespace.
                            schemaPath = Path.Combine("РСВ_2_2015", "ВС", "Входящие", "РСВ", "РСВ-2_2015-01-01.xsd");
                            namespaceStr = "http://пф.рф/ВС/РСВ-2/2015-01-01";
                            break;
                        case "СЗВ-6":
                            schemaPath = i == 0 ? Path.Combine("CheckPfr", "Szv_6.XSD") : Path.Combine("CheckXml", "опись_СВЕДЕНИЯ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ.XSD");
                            break;
                        case "СЗВ-6-4":
                            schemaPath = i == 0 ? Path.Combine("CheckPfr", "Szv_6_4.XSD") : Path.Combine("CheckXml", "опись_СВЕДЕНИЯ_О_СУММЕ_ВЫПЛАТ_О_СТРАХОВЫХ_ВЗНОСАХ_И_СТРАХОВОМ_СТАЖЕ_ЗЛ.XSD");
                            break;
                        case "РВ-3 2015":
                            schemaPath = Path.Combine("РВ3_2015", "ВС", "Входящие", "РСВ", "РВ-3_2015-01-01.xsd");
                            namespaceStr = "http://пф.рф/ВС/РВ-3/2015-01-01";
                            break;
                        case "СЗВ-М 2016":
                            schemaPath = Path.Combine("СЗВ_М_2016", "ВС", "СЗВ-М_2016-04-01.xsd");
                            namespaceStr = "http://пф.рф/ВС/СЗВ-М/2016-04-01";
                            break;
                        case "ЕФС-1":
                            schemaPath = Path.Combine("ЕФС-1_2023", "ВС", "Входящие", "ЕФС-1_2022-09-22.xsd");
                            namespaceStr = "http://пф.рф/ЕФС-1/2022-09-22";
                            break;
                        case "СЗВ-ДСО":
                            schemaPath = Path.Combine("СЗВ_ДСО_2023", "ВС", "Входящие", "СЗВ-ДСО_2022-07-08.xsd");
                            namespaceStr = "http://пф.рф/СЗВ-ДСО/2022-07-08";
                            break;
                    }
                    // The schema path is resolved under XML/Schemas relative to the current
                    // working directory, not the executable's folder.
                    var schFile = Path.Combine(Directory.GetCurrentDirectory(), Path.Combine("XML", "Schemas"), schemaPath);

                    // A missing schema file, or a document that failed to load, skips this pass
                    // without setting errAr. A pass that does not run therefore counts as passing.
                    if (doc != null && File.Exists(schFile))
                    {
                        try
                        {
                            var customReader = new XmlSchemaSet();
                            // The reader is disposed as soon as the schema has been added to the
                            // set.
                            using (var r = XmlReader.Create(schFile)) customReader.Add(namespaceStr, r);
                            // Every event passed to the handler marks the pass failed, whatever
                            // its severity. Validation runs on the namespace-stripped document.
                            doc.Validate(customReader, (o, a) =>
                            {
                                errListTemp.Add("Не удалось загрузить файл: " + Path.GetFileName(file) + ". По причине: Ошибка при проверке по схеме данных. " + a.Message);
                                // i is read while Validate runs, which is synchronous, so each
                                // message lands on the current pass.
                                errAr[i] = true;
                            });
                        }
                        catch (Exception ex)
                        {
                            errListTemp.Add("Не удалось загрузить файл: " + Path.GetFileName(file) + ". По причине: Ошибка при проверке по схеме данных. " + ex.Message);
                            errAr[i] = true;
                        }
                    }
                }

                // The file is rejected only when every pass that ran reported errors. In that case
                // the messages from those passes are reported.
                if ((checkType == 1 || errAr[0]) && errAr[1])
                {
                    // Example: with checkType 0, errAr = {true, false} means pass 0 failed but
                    // pass 1 passed. The file is accepted, and pass 0's messages are discarded
                    // along with errListTemp.
                    erBox = true;
                    foreach (var item in errListTemp) errBox.Add(item);
                }


                // Reached only when loading succeeded, a type was found and the schema check did
                // not reject the file.
                if (!erBox)
                {
                    // The creation time is read here on the worker thread. The lambda below
                    // captures this iteration's fi, file and gridItem.
                    FileInfo fi = new FileInfo(file);
                    // Files is changed only on the UI thread. InvokeAsync is not awaited, so the
                    // loop moves straight on and the queued additions run later, in file order.
                    Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            var fc = new FileViewModel
                            {
                                path = file,
                                name = Path.GetFileName(file),
                                dateTime = fi.CreationTime.ToShortDateString() + " " + fi.CreationTime.ToShortTimeString(),
                                type = gridItem.Type,
                                version = gridItem.Version,
                                cntDoc = gridItem.CntDoc,
                                cntImported = gridItem.CntImported,
                                regNum = gridItem.RegNum,
                                insurer = gridItem.Insurer
                            };
                            Files.Add(fc);
                        },
                        DispatcherPriority.Normal);
                }
            }
        }

        /// <summary>
        /// Progress value bound by the UI and written through SetProgressUI from the worker.
        /// </summary>
        public double ProgressValue
        {
            get { return _progressValue; }
            set
            {
                // Small changes are ignored to avoid redundant notifications. Going from 33.3 to
                // 33.305 raises nothing, while any 0.1 step from the rounded percentages above
                // always does.
                if (Math.Abs(_progressValue - value) > 0.01)
                {
                    _progressValue = value;
                    OnPropertyChanged("ProgressValue");
                }
            }
        }
    }
}
