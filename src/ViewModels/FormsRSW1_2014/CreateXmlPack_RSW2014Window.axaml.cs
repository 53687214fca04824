#nullable disable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading;

using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;

using ReactiveUI;

using PU.Models;
using PU.Classes;

using Microsoft.EntityFrameworkCore;

namespace PU.ViewModels.FormsRSW1_2014
{ 
 public partial class CreateXmlPack_RSW2014ViewModel :ViewModelBase, INotifyPropertyChanged
 {

  #region "BW"
  private void createPacks(object sender, DoWorkEventArgs e)
  {
   rsw61List_part = new List<List<FormsRSW2014_1_Razd_6_1>>();
   szv64List_part = new List<List<FormsSZV_6_4>>();
   szv61List_part = new List<List<FormsSZV_6>>();
   szv62List_part = new List<List<FormsSZV_6>>();

   bw.ReportProgress(0, "0");

   #region "Общие параметры запуска и проверки базы"

   int packs_cnt_ALL = 0;

   short year = short.Parse(this.Year_Text);
   byte quarter = byte.Parse(Quarter_Sel.ID.ToString());

   //Сгенерируем уникальный код формирования
   Guid guid = Guid.NewGuid();
   try
   {
    while (dbxml.xmlInfo.Any(x => x.UniqGUID == guid))
     guid = Guid.NewGuid();
   }
   catch
   {
    //База повреждена пробуем исправить
    var pfrpath = Path.Combine(AppContext.BaseDirectory, "pfrXML.db3");
    string res = "";
    //Подождем пол секунды, чтобы база была освобождена.
    Thread.Sleep(500);
    File.Delete(pfrpath);

    MethodsNonStatic methN = new MethodsNonStatic();
    res = methN.createXmlDB(pfrpath);

    if (!string.IsNullOrEmpty(res))
    {
     Dispatcher.UIThread.InvokeAsync(() =>
     {
      _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание", "Была обнаружена проблема с промежуточной базой данных для сформированных пачек. Автоматическое восставновление базы завершилось ошибкой - " + res + "\r\nНеобходимо вручную удалить файл pfrXML.db3 из каталога с программой и перезапустить ее!", "Ok", null);
     }, DispatcherPriority.Normal);
     return;
    }
   }

   //Удалим все Пачки, созданные ранее. 
   if (Int16.TryParse(this.Year_Text, out year))
   {
    //Если проставлен какой либо отчетный квартал
    if (Quarter_Sel != null)
    {
     if (Byte.TryParse(Quarter_Sel.ID.ToString(), out quarter))
     {
      string sql = string.Empty;
      //При формировании пачек Сначала удалим результаты выборки прошлого формирования
      try
      {
       Dispatcher.UIThread.InvokeAsync(() =>
       {
        TitleLabel = "Подготовка временной базы данных";
       }, DispatcherPriority.Normal);

       sql = "DELETE FROM xmlInfo " +
                  "WHERE ([Year] = {0} AND [Quarter] = {1} AND [InsurerID] = {2} AND [FormatType] = 'rsw2014');";

       dbxml.Database.ExecuteSqlRaw(sql, year, quarter, Options.InsID);
      }
      catch
      {
       bwCancel("Ошибка", "Во время формирования пачек формы РСВ-1 произошла ошибка. Не выполнен запрос [ " + sql + "]!");
       if (bw.CancellationPending)
        return;
      }

      #region "Определим данные для выборки"
      if (year == 2014 || (year == 2015 && quarter == 3))
       yearType = 2014;
      else
       yearType = 2015;
      #endregion

     }
     else
     {
      bwCancel("Ошибка", "Во время формирования пачек формы РСВ-1 произошла ошибка конвертации Отчетного периода!");
      if (bw.CancellationPending)
       return;
     }

    }
   }
   else
   {
    bwCancel("Ошибка", "Во время формирования пачек формы РСВ-1 произошла ошибка конвертации Года!");
    if (bw.CancellationPending)
     return;
   }

   #region "рабочие переменные"
   long xmlForRSW61 = 0;
   int pachka_num = (int)(numFrom - 1);
   packs_cnt_ALL = (int)numFrom;

   //Получим рег.номер
   var org = db.Insurer.First(x => x.ID == Options.InsID);
   string regNum = Utils.ParseRegNum(org.RegNum);

   if (regNum.Length == 10)
    regNum = Utils.ParseRegNum(org.RegNumOld);

   //Полный путь.
   string pathPFR = "";
   string[] rsw61InfoTypes = { "ИСХД", "КОРР", "ОТМН" };

   #endregion

   #region "Формирование Пачки для формы РСВ-1 2014-2015 года"
   if (includeRSW2014_1 && RSWFormsGrid.Count > 0)
   {
    Dispatcher.UIThread.InvokeAsync(() =>
    {
     TitleLabel = "Выборка по Форме РСВ-1";
    }, DispatcherPriority.Normal);

    //Загрузим первый документ
    var rswGrid = (SelectedRSWForm ?? RSWFormsGrid.FirstOrDefault());
    if (rswGrid == null)
     return;

    long rswID = rswGrid.ID;

    var rsw61 = db.FormsRSW2014_1_1.FirstOrDefault(x => x.ID == rswID);

    #region "Создание пустого xml для РСВ-1"

    pachka_num++;

    pathPFR = $"PFR-700-Y-{rsw61.Year}-ORG-{regNum}-DCK-{pachka_num.ToString().PadLeft(5, '0')}-DPT-{"000000"}-DCK-{"00000"}.XML";

    //Пачка
    var pach = new xmlInfo
    {
     Num = pachka_num,
     CountDoc = 1,
     DocType = "РСВ",
     SourceID = rsw61.ID,
     Year = rsw61.Year,
     Quarter = rsw61.Quarter,
     DateCreate = DateUnderwrite ?? DateTime.Now.Date,
     FileName = pathPFR,
     UniqGUID = guid
    };
    pach.InsurerID = Options.InsID;
    pach.FormatType = "rsw2014";

    dbxml.xmlInfo.Add(pach);

    dbxml.SaveChanges();

    xmlForRSW61 = pach.ID; //Get Value
    pathPFR = "";
    packs_cnt_ALL++;

    #endregion
   }
   #endregion 

   updateProgressBar(1, 6);

   #region "append Records to StaffLists"
   try
   {
    Dispatcher.UIThread.InvokeAsync(() =>
    {
     TitleLabel = "Выборка данных по индивидуальным сведениям";
    }, DispatcherPriority.Normal);

    switch (TypeInfoDDL_Ind)
    {
     #region "Выборка по ИСХД"
     case 0:
      rsw61List = db.FormsRSW2014_1_Razd_6_1.Include(x => x.Staff)
           .Where(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 1).ToList();
      break;
     #endregion
     #region "Выборка по КОРР"
     case 1:
      rsw61List = db.FormsRSW2014_1_Razd_6_1.Include(x => x.Staff)
           .Where(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 2).ToList();
      break;
     #endregion
     #region "Выборка по ОТМЕНА"
     case 2:
      rsw61List = db.FormsRSW2014_1_Razd_6_1.Include(x => x.Staff)
           .Where(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 3).ToList();
      break;
     #endregion  
     #region "Выборка все типы сведений"
     case 3:
      rsw61List = db.FormsRSW2014_1_Razd_6_1.Include(x => x.Staff)
       .Where(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter).ToList();
      break;
     #endregion
    }

    #region "Ограничение по списку сотрудников"
    var staffList = new List<long>();

    switch (this.switchStaffListDDL_Ind)
    {
     case 0:
      staffList = db.Staff.Where(x => x.InsurerID == Options.InsID).Select(x => x.ID).ToList();
      break;

     case 1:
      staffList.Add(currentStaffId);
      break;

     case 2:
      staffList = staffList_temp;
      break;
    }

    rsw61List = rsw61List.Where(x => staffList.Contains(x.StaffID)).ToList();
    // The staff of the chosen records, which the individual-data XML reads its names and numbers from.
    StaffList_All_Ishod = rsw61List.Select(x => x.Staff).Distinct().ToList();
    #endregion

    #region "Сортировка данных для формирования пачек"

    string by = "";
    switch (sortingDDL_Ind)
    {
     case 0:
      by = "Staff.LastName, Staff.FirstName, Staff.MiddleName";
      break;

     case 1:
      by = "Staff.InsuranceNumber";
      break;

     case 2:
      by = "Staff.TabelNumber";
      break;
    }
    #endregion
    List<long> stajOsnSimpleIDTemp = new List<long>();
    List<long> stajOsnOsobIDTemp = new List<long>();

    List<stajOsnCont> stajOsncList = new List<stajOsnCont>();

    var rsw61templist = rsw61List.Where(x => x.TypeInfoID == 1).ToList();

    List<long> rsw61temp1_emptyStaj = new List<long>();
    List<FormsRSW2014_1_Razd_6_1> rsw61templist2 = new List<FormsRSW2014_1_Razd_6_1>();
    List<long> rsw61temp2_emptyStaj = new List<long>();

    List<FormsRSW2014_1_Razd_6_1> rsw61templist3 = new List<FormsRSW2014_1_Razd_6_1>();

    pu6Entities dbpu = new pu6Entities();
    pu6Entities dbpu2 = new pu6Entities();

    #region "Определим записи трудового стажа входящие в формирование выборки (За тыкая прямую с листами XML[ ИСХД и КОРР ] )" 
    if (this.TypeInfoDDL_Ind == 0 || this.TypeInfoDDL_Ind == 3)
    {
     var temp = rsw61templist.Select(x => x.ID).ToList();

     var stajOsnIDQuery = dbpu.StajOsn.Where(x => temp.Contains((long)x.FormsRSW2014_1_Razd_6_1_ID));

     stajOsncList = stajOsnIDQuery.Select(x => new stajOsnCont
     {
      ID = x.ID,
      FormsRSW2014_1_Razd_6_1_ID = x.FormsRSW2014_1_Razd_6_1_ID.Value
     }).ToList();

     var rsw61temp1_stajOsnIDTemp = stajOsnIDQuery.Select(x => (long)x.FormsRSW2014_1_Razd_6_1_ID).ToList();

     rsw61temp1_emptyStaj = temp.Except(rsw61temp1_stajOsnIDTemp).ToList();
     rsw61temp1_stajOsnIDTemp = new List<long>();

     var stajOsnIDTemp = stajOsncList.Select(x => x.ID).ToList();

     var stajLgotIDQuery = dbpu.StajLgot.Where(x => stajOsnIDTemp.Contains(x.StajOsnID)).Select(x => new stajLgotCont
     {
      StajOsnID = x.StajOsnID,
      OsobUslTrudaID = x.OsobUslTrudaID,
      UslDosrNaznID = x.UslDosrNaznID,
      IschislStrahStajOsnID = x.IschislStrahStajOsnID
     }).Where(c => c.OsobUslTrudaID != default(long?) && c.OsobUslTrudaID != 0 ||
                  c.IschislStrahStajOsnID != default(long?) && c.IschislStrahStajOsnID != 0 ||
                  c.UslDosrNaznID != default(long?) && c.UslDosrNaznID != 0);

     stajOsnOsobIDTemp = stajLgotIDQuery.Select(x => x.StajOsnID).ToList();

     var stajOsnOsobIDTempRSW61 = stajOsncList.Where(x => stajOsnOsobIDTemp.Contains(x.ID)).Select(x => (long)x.FormsRSW2014_1_Razd_6_1_ID).Distinct().ToList();

     stajOsnOsobIDTempRSW61 = stajOsncList.Where(x => stajOsnOsobIDTempRSW61.Contains((long)x.FormsRSW2014_1_Razd_6_1_ID)).Select(x => x.ID).ToList();

     stajOsnSimpleIDTemp = stajOsnIDTemp.Except(stajOsnOsobIDTempRSW61).ToList();

     stajOsnOsobIDTempRSW61 = new List<long>();
     dbpu.Dispose();

     dbpu = new pu6Entities();
    }
    #endregion
    #region "Определим записи трудового стажа входящие в формирование выборки (За тыкая прямую с листами XML КОРР )"

    if (this.TypeInfoDDL_Ind == 1 || this.TypeInfoDDL_Ind == 3)
     rsw61templist2 = rsw61List.Where(x => x.TypeInfoID == 2).ToList();

    #endregion

    #region "Исходные/Корректирующие СВЕДЕНИЯ формы РСВ-6-1(КОРР)"
    for (int t = 1; t <= 5; t++)
    {
     List<long> temp = new List<long>();
     List<FormsRSW2014_1_Razd_6_1> tempRSWList = new List<FormsRSW2014_1_Razd_6_1>();

     switch (t)
     {
      #region "ИСХД - БЕЗ ЛЬГОТНОГО СТАЖА"
      case 1:
       if (this.TypeInfoDDL_Ind == 0 || this.TypeInfoDDL_Ind == 3)
       {
        temp.Clear();
        temp = stajOsncList.Where(x => stajOsnSimpleIDTemp.Contains(x.ID)).Select(x => x.FormsRSW2014_1_Razd_6_1_ID.Value).Distinct().ToList();
        tempRSWList = rsw61templist.Where(x => temp.Contains(x.ID) || rsw61temp1_emptyStaj.Contains(x.ID)).ToList();
        tempRSWList = tempRSWList.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList();
        if (tempRSWList.Count > 0)
         rsw61List_part.Add(tempRSWList.ToList());
       }
       break;
      #endregion
      #region "ИСХД - ЕСТЬ ЛЬГОТНЫЙ СТАЖ"
      case 2:
       if (this.TypeInfoDDL_Ind == 0 || this.TypeInfoDDL_Ind == 3)
       {
        temp = stajOsncList.Where(x => stajOsnOsobIDTemp.Contains(x.ID)).Select(x => x.FormsRSW2014_1_Razd_6_1_ID.Value).Distinct().ToList();
        tempRSWList = rsw61templist.Where(x => temp.Contains(x.ID)).ToList();
        tempRSWList = tempRSWList.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList();
        if (tempRSWList.Count > 0)
         rsw61List_part.Add(tempRSWList.ToList());
        rsw61templist.Clear();
        rsw61templist = new List<FormsRSW2014_1_Razd_6_1>();
        rsw61temp1_emptyStaj.Clear();
        rsw61temp1_emptyStaj = new List<long>();
        stajOsnOsobIDTemp.Clear();
        stajOsnOsobIDTemp = new List<long>();
        stajOsnSimpleIDTemp.Clear();
        stajOsnSimpleIDTemp = new List<long>();
       }
       break;
      #endregion
      #region "ОТМЕНЯЮЩИЕ СВЕДЕНИЯ"
      case 3:
       if (this.TypeInfoDDL_Ind == 2 || this.TypeInfoDDL_Ind == 3)
       {
        rsw61templist3 = rsw61List.Where(x => x.TypeInfoID == 3).ToList();
        foreach (var pr in korrPeriods)
        {
         #region "ОТМЕНЯЮЩИЕ СВЕДЕНИЯ РСВ-1 2014"
         if (pr.Year >= 2014 && rsw61templist3.Any(x => x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal))
         {
          var tempRSW1302014List = rsw61templist3.Where(x => x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal).ToList();
          rsw61List_part.Add(tempRSW1302014List.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList());
         }
         #endregion
         #region "ОТМЕНЯЮЩИЕ СВЕДЕНИЯ СЗВ-6-4/СЗВ-6-4_2013"
         if (pr.Year == 2013)
         {
          for (byte b = 1; b <= 2; b++)
          {
           if (db.FormsSZV_6_4.Any(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) &&
                x.Year == year && x.Quarter == quarter && x.TypeInfoID == 3 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal && x.TypeContract == b))
           {
            var szv64InfoTemp = db.FormsSZV_6_4.Include(x => x.Staff).Include(x => x.StajOsn).ThenInclude(z => z.StajLgot)
             .Where(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 3 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal && x.TypeContract == b).ToList();
            szv64List_part.Add(szv64InfoTemp.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList());
           }
          }
         }
         #endregion
         #region "ОТМЕНЯЮЩИЕ СВЕДЕНИЯ СЗВ-6-1/СЗВ-6-1_2013"
         if (pr.Year >= 2010 && pr.Year <= 2012)
         {
          if (db.FormsSZV_6.Any(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 3 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal))
          {
           var szv61InfoTemp = db.FormsSZV_6.Include(x => x.Staff).Include(x => x.StajOsn).ThenInclude(z => z.StajLgot)
            .Where(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 3 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal).ToList();
           szv62List_part.Add(szv61InfoTemp.Select(p => new { form = p, p.Staff }).ToList().AsQueryable().OrderBy(@by).Select(p => p.form).ToList());
          }
         }
         #endregion
        }
       }
       break;
      #endregion
      #region "КОРРЕКТИРУЮЩИЕ СВЕДЕНИЯ - БЕЗ ЛЬГОТНОГО СТАЖА"
      case 4:
       if (this.TypeInfoDDL_Ind == 1 || this.TypeInfoDDL_Ind == 3)
       {
        stajOsnSimpleIDTemp = new List<long>();
        stajOsnOsobIDTemp = new List<long>();
        stajOsncList = new List<stajOsnCont>();

        var korrIDTemp = rsw61templist2.Select(x => x.ID).ToList();

        var stajOsnKorrQuery = dbpu2.StajOsn.Where(x => korrIDTemp.Contains(x.FormsRSW2014_1_Razd_6_1_ID.Value));

        stajOsncList = stajOsnKorrQuery.Select(x => new stajOsnCont
        {
         ID = x.ID,
         FormsRSW2014_1_Razd_6_1_ID = x.FormsRSW2014_1_Razd_6_1_ID.Value
        }).ToList();

        var rsw61temp2_stajOsnIDTemp = stajOsnKorrQuery.Select(x => x.FormsRSW2014_1_Razd_6_1_ID.Value).ToList();

        rsw61temp2_emptyStaj = korrIDTemp.Except(rsw61temp2_stajOsnIDTemp).ToList();

        var stajOsnKorrIDTemp = stajOsncList.Select(x => x.ID).ToList();

        var stajLgotKorrQuery = dbpu2.StajLgot.Where(x => stajOsnKorrIDTemp.Contains(x.StajOsnID)).Select(x => new stajLgotCont
        {
         StajOsnID = x.StajOsnID,
         OsobUslTrudaID = x.OsobUslTrudaID,
         UslDosrNaznID = x.UslDosrNaznID,
         IschislStrahStajOsnID = x.IschislStrahStajOsnID
        }).Where(c => c.OsobUslTrudaID != default(long?) && c.OsobUslTrudaID != 0 ||
                     c.IschislStrahStajOsnID != default(long?) && c.IschislStrahStajOsnID != 0 ||
                     c.UslDosrNaznID != default(long?) && c.UslDosrNaznID != 0);

        stajOsnOsobIDTemp = stajLgotKorrQuery.Select(x => x.StajOsnID).ToList();

        var stajOsnOsobIDTempKorr = stajOsncList.Where(x => stajOsnOsobIDTemp.Contains(x.ID)).Select(x => x.FormsRSW2014_1_Razd_6_1_ID).Distinct().ToList();

        var stajOsnOsobIDKorr = stajOsncList.Where(x => stajOsnOsobIDTempKorr.Contains(x.FormsRSW2014_1_Razd_6_1_ID)).Select(x => x.ID).ToList();

        stajOsnSimpleIDTemp = stajOsnKorrIDTemp.Except(stajOsnOsobIDKorr).ToList();

        var tempS = stajOsncList.Where(x => stajOsnSimpleIDTemp.Contains(x.ID)).Select(x => x.FormsRSW2014_1_Razd_6_1_ID.Value).Distinct().ToList();

        foreach (var pr in korrPeriods)
        {
         #region "КОРРЕКТИРУЮЩИЕ СВЕДЕНИЯ РСВ-1 2014"
         if (pr.Year >= 2014 && rsw61templist2.Any(x => x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal))
         {
          tempRSWList = rsw61templist2.Where(x => x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal).ToList();
          tempRSWList = tempRSWList.Where(x => tempS.Contains(x.ID) || rsw61temp2_emptyStaj.Contains(x.ID)).ToList();
          tempRSWList = tempRSWList.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList();
          if (tempRSWList.Count > 0)
           rsw61List_part.Add(tempRSWList.ToList());
         }
         #endregion
         #region "КОРРЕКТИРУЮЩИЕ СВЕДЕНИЯ СЗВ-6-4/СЗВ-6-4_2013"
         if (pr.Year == 2013)
         {
          if (db.FormsSZV_6_4.Any(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) &&
               x.Year == year && x.Quarter == quarter && x.TypeInfoID == 2 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal))
          {
           var szv64InfoTemp = db.FormsSZV_6_4.Include(x => x.Staff).Include(x => x.StajOsn).ThenInclude(z => z.StajLgot)
            .Where(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 2 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal).ToList();
           szv64InfoTemp = szv64InfoTemp.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList();
           for (byte b = 1; b <= 2; b++)
           {
            if (szv64InfoTemp.Any(x => x.TypeContract == b && !x.StajOsn.Any(z => z.StajLgot.Any(c => c.OsobUslTrudaID != default(long?) && c.OsobUslTrudaID != 0 || c.IschislStrahStajOsnID != default(long?) && c.IschislStrahStajOsnID != 0 || c.UslDosrNaznID != default(long?) && c.UslDosrNaznID != 0))))
            {
             var szv64InfoTemp2 = szv64InfoTemp.Where(x => x.TypeContract == b && !x.StajOsn.Any(z => z.StajLgot.Any(c => c.OsobUslTrudaID != default(long?) && c.OsobUslTrudaID != 0 || c.IschislStrahStajOsnID != default(long?) && c.IschislStrahStajOsnID != 0 || c.UslDosrNaznID != default(long?) && c.UslDosrNaznID != 0) || x.StajOsn == null)).ToList();
             List<long> tCat = szv64InfoTemp2.Select(x => x.PlatCategoryID).Distinct().ToList();
             foreach (long cat in tCat)
             {
              szv64List_part.Add(szv64InfoTemp2.Where(x => x.PlatCategoryID == cat).ToList());
             }
            }
           }

          }
         }
         #endregion
         #region "КОРРЕКТИРУЮЩИЕ СВЕДЕНИЯ СЗВ-6-1/СЗВ-6-1_2013"
         if (pr.Year >= 2010 && pr.Year <= 2012)
         {
          if (db.FormsSZV_6.Any(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) &&
                                x.Year == year && x.Quarter == quarter && x.TypeInfoID == 2 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal))
          {
           var szv61InfoTemp = db.FormsSZV_6.Include(x => x.Staff).Include(x => x.StajOsn).ThenInclude(z => z.StajLgot)
            .Where(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 2 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal).ToList();
           if (szv61InfoTemp.Any(x => !x.StajOsn.Any() || !x.StajOsn.Any(z => z.StajLgot.Any(c => c.OsobUslTrudaID != default(long?) && c.OsobUslTrudaID != 0 || c.IschislStrahStajOsnID != default(long?) && c.IschislStrahStajOsnID != 0 || c.UslDosrNaznID != default(long?) && c.UslDosrNaznID != 0))))
           {
            szv61InfoTemp = szv61InfoTemp.Where(x => !x.StajOsn.Any() || !x.StajOsn.Any(z => z.StajLgot.Any(c => c.OsobUslTrudaID != default(long?) && c.OsobUslTrudaID != 0 || c.IschislStrahStajOsnID != default(long?) && c.IschislStrahStajOsnID != 0 || c.UslDosrNaznID != default(long?) && c.UslDosrNaznID != 0))).ToList();
            if (szv61InfoTemp.Any(x => !x.StajOsn.Any() || x.StajOsn is not null && x.StajOsn.Count() == 1 && !x.StajOsn.Any(c => c.StajLgot.Any())))
            {
             var szv61InfoTemp2 = szv61InfoTemp.Where(x => !x.StajOsn.Any() || x.StajOsn is not null && x.StajOsn.Count() == 1 && !x.StajOsn.Any(c => c.StajLgot.Any())).ToList();
             szv61InfoTemp2 = szv61InfoTemp2.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList();
             List<long> tCat = szv61InfoTemp2.Select(x => x.PlatCategoryID).Distinct().ToList();
             foreach (long cat in tCat)
             {
              szv62List_part.Add(szv61InfoTemp2.Where(x => x.PlatCategoryID == cat).ToList());
             }

             List<long> tempL = szv61InfoTemp2.Select(c => c.ID).ToList();
             szv61InfoTemp = szv61InfoTemp.Where(x => !tempL.Contains(x.ID)).ToList();
            }

            szv61InfoTemp = szv61InfoTemp.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList();
            //результат
            List<long> tCat1 = szv61InfoTemp.Select(x => x.PlatCategoryID).Distinct().ToList();
            foreach (long cat in tCat1)
            {
             szv61List_part.Add(szv61InfoTemp.Where(x => x.PlatCategoryID == cat).ToList());
            }

           }

          }

         }
         #endregion
        }
       }
       break;
      #endregion
      #region "КОРРЕКТИРУЮЩИЕ СВЕДЕНИЯ - ЕСТЬ ЛЬГОТНЫЙ СТАЖ"
      case 5:
       if (this.TypeInfoDDL_Ind == 1 || this.TypeInfoDDL_Ind == 3)
       {
        var temp2 = stajOsncList.Where(x => stajOsnOsobIDTemp.Contains(x.ID)).Select(x => x.FormsRSW2014_1_Razd_6_1_ID.Value).Distinct().ToList();

        foreach (var pr in korrPeriods)
        {
         #region "КОРРЕКТИРУЮЩИЕ СВЕДЕНИЯ РСВ-1 2014"
         if (pr.Year >= 2014 && rsw61templist2.Any(x => x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal))
         {
          tempRSWList = rsw61templist2.Where(x => x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal).ToList();
          tempRSWList = tempRSWList.Where(x => temp2.Contains(x.ID)).ToList();
          tempRSWList = tempRSWList.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList();
          if (tempRSWList.Count > 0)
           rsw61List_part.Add(tempRSWList.ToList());
         }
         #endregion
         #region "КОРРЕКТИРУЮЩИЕ СВЕДЕНИЯ СЗВ-6-4/СЗВ-6-4_2013"
         if (pr.Year == 2013)
         {
          if (db.FormsSZV_6_4.Any(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) &&
               x.Year == year && x.Quarter == quarter && x.TypeInfoID == 2 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal))
          {
           var szv64InfoTemp = db.FormsSZV_6_4.Include(x => x.Staff).Include(x => x.StajOsn).ThenInclude(z => z.StajLgot)
            .Where(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 2 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal).ToList();
           szv64InfoTemp = szv64InfoTemp.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList();
           for (byte b = 1; b <= 2; b++)
           {
            if (szv64InfoTemp.Any(x => x.TypeContract == b && x.StajOsn.Any(z => z.StajLgot.Any(c => c.OsobUslTrudaID != default(long?) && c.OsobUslTrudaID != 0 || c.IschislStrahStajOsnID != default(long?) && c.IschislStrahStajOsnID != 0 || c.UslDosrNaznID != default(long?) && c.UslDosrNaznID != 0))))
            {
             var szv64InfoTemp2 = szv64InfoTemp.Where(x => x.TypeContract == b && x.StajOsn.Any(z => z.StajLgot.Any(c => c.OsobUslTrudaID != default(long?) && c.OsobUslTrudaID != 0 || c.IschislStrahStajOsnID != default(long?) && c.IschislStrahStajOsnID != 0 || c.UslDosrNaznID != default(long?) && c.UslDosrNaznID != 0))).ToList();
             List<long> tCat = szv64InfoTemp2.Select(x => x.PlatCategoryID).Distinct().ToList();
             foreach (long cat in tCat)
             {
              szv64List_part.Add(szv64InfoTemp2.Where(x => x.PlatCategoryID == cat).ToList());
             }
            }
           }
          }
         }
         #endregion
         #region "КОРРЕКТИРУЮЩИЕ СВЕДЕНИЯ СЗВ-6-1/СЗВ-6-1_2013"
         if (pr.Year >= 2010 && pr.Year <= 2012)
         {
          if (db.FormsSZV_6.Any(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) &&
                                x.Year == year && x.Quarter == quarter && x.TypeInfoID == 2 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal))
          {
           var szv61InfoTemp = db.FormsSZV_6.Include(x => x.Staff).Include(x => x.StajOsn).ThenInclude(z => z.StajLgot)
            .Where(x => x.InsurerID == Options.InsID && staffList.Contains((long)x.StaffID) && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 2 && x.YearKorr == pr.Year && x.QuarterKorr == pr.Kvartal).ToList();
           if (szv61InfoTemp.Any(x => x.StajOsn.Any(z => z.StajLgot.Any(c => c.OsobUslTrudaID != default(long?) && c.OsobUslTrudaID != 0 || c.IschislStrahStajOsnID != default(long?) && c.IschislStrahStajOsnID != 0 || c.UslDosrNaznID != default(long?) && c.UslDosrNaznID != 0))))
           {
            szv61InfoTemp = szv61InfoTemp.Where(x => x.StajOsn.Any(z => z.StajLgot.Any(c => c.OsobUslTrudaID != default(long?) && c.OsobUslTrudaID != 0 || c.IschislStrahStajOsnID != default(long?) && c.IschislStrahStajOsnID != 0 || c.UslDosrNaznID != default(long?) && c.UslDosrNaznID != 0))).ToList();
            szv61InfoTemp = szv61InfoTemp.Select(p => new { form = p, p.Staff }).AsQueryable().OrderBy(@by).Select(p => p.form).ToList();
            List<long> tCat = szv61InfoTemp.Select(x => x.PlatCategoryID).Distinct().ToList();
            foreach (long cat in tCat)
            {
             szv61List_part.Add(szv61InfoTemp.Where(x => x.PlatCategoryID == cat).ToList());
            }
           }
          }
         }
         #endregion
        }

        rsw61templist2.Clear();
        rsw61templist2 = new List<FormsRSW2014_1_Razd_6_1>();

        rsw61temp2_emptyStaj.Clear();
        rsw61temp2_emptyStaj = new List<long>();
        stajOsnOsobIDTemp.Clear();
        stajOsnOsobIDTemp = new List<long>();
        stajOsnSimpleIDTemp.Clear();
        stajOsnSimpleIDTemp = new List<long>();

        dbpu2.Dispose();

        dbpu2 = new pu6Entities();
       }
       break;
      #endregion
     }

     updateProgressBar(t + 1, 6); //Progress

     tempRSWList.Clear();
     tempRSWList = new List<FormsRSW2014_1_Razd_6_1>();
     temp.Clear();
     temp = new List<long>();
    }
    #endregion
    #endregion

    bw.ReportProgress(0, "0");

    Dispatcher.UIThread.InvokeAsync(() =>
    {
     TitleLabel = "Подготовка данных для формирования пачек";
    }, DispatcherPriority.Normal);

    #region "Формирование Пачек РСВ-1-2014"
    foreach (var clrsw61 in rsw61List_part)
    {
     pfrXMLEntities dbxmlrsw61 = new pfrXMLEntities();

     bw.ReportProgress(0, "0");

     Dispatcher.UIThread.InvokeAsync(() =>
     {
      TitleLabel = "Подготовка данных РСВ ПФР для формирования пачек";
     }, DispatcherPriority.Normal);

     int pValive = Convert.ToInt16(Math.Ceiling(clrsw61.Count() / 200d));
     int progressrsw = 0;

     for (int c = 0; c < pValive; c++)
     {
      var tss = clrsw61.Skip(c * 200).Take(200).ToList();

      #region "Создание XML для РСВ-1"
      pachka_num++;

      pathPFR = $"PFR-700-Y-{year}-ORG-{regNum}-DCK-{pachka_num.ToString().PadLeft(5, '0')}-DPT-{"000000"}-DCK-{"00000"}.XML";

      //Пачка
      var pach = new xmlInfo
      {
       Num = pachka_num,
       CountDoc = tss.Count(),
       CountStaff = tss.Count(),
       DocType = "ПФР",
       Year = year,
       Quarter = quarter,
       DateCreate = DateUnderwrite ?? DateTime.Now.Date,
       FileName = pathPFR,
       UniqGUID = guid
      };
      pach.InsurerID = Options.InsID;
      pach.FormatType = "rsw2014";

      if (xmlForRSW61 != 0)
       pach.ParentID = xmlForRSW61;
      #region "Обработка формы "РСВ-1" """
      bool isKorr = false;
      if (tss.First().YearKorr != default(short?) && tss.First().YearKorr != 0)
      {
       pach.YearKorr = tss.First().YearKorr;
       pach.QuarterKorr = tss.First().QuarterKorr;
       isKorr = true;
      }
      rsw2014 rsw1302014xml = new rsw2014 {
       RSW_2_5_1_2 = 0.00M,
       RSW_2_5_1_3 = 0.00M,
       RSW_2_5_2_4 = 0.00M,
       RSW_2_5_2_5 = 0.00M,
       RSW_2_5_2_6 = 0.00M
      };
      int pp1 = 0;
      //Получим кол-во СЗВ в пачке
      var staffListIDs = tss.Select(x => x.StaffID).ToList();
      var dbStaffList = new pu6Entities();
      var packStaff = dbStaffList.Staff.Where(x => staffListIDs.Contains(x.ID));
      var empList = new List<StaffList> { };
						#region "Расчет РСВ-1 до освобождения pp3"
						rsw1302014xml.RSW_2_5_1_3 = tss.Where(x=>x.SumFeePFR.HasValue).Sum(x=>x.SumFeePFR.Value);
						#endregion
      foreach (var rsw61Item in tss)
      {
       pp1++;

       var ids = packStaff.First(x => x.ID == rsw61Item.StaffID);
       var ss = "";
       string snils = ids.InsuranceNumber;

       if (ids.ControlNumber != default(int?))
       {
        ss = (ids.ControlNumber == default(int?) ? "" : ((int)ids.ControlNumber).ToString().PadLeft(2, '0'));
        snils = !string.IsNullOrEmpty(ids.InsuranceNumber) ? ids.InsuranceNumber.Substring(0, 3) + '-' +
                                                             ids.InsuranceNumber.Substring(3, 3) + '-' +
                                                             ids.InsuranceNumber.Substring(6, 3) + ' ' + ss : "";
       }
       #region "Обработка формы "РСВ-6-1" """

       #region "форма исходная и форма отменяющая"
       foreach (var szv61_6f in rsw61Item.FormsRSW2014_1_Razd_6_4)
       {
        rsw1302014xml.RSW_2_5_1_2 = rsw1302014xml.RSW_2_5_1_2 + (szv61_6f.s_1_1 ?? 0);
        rsw1302014xml.RSW_2_5_1_2 = rsw1302014xml.RSW_2_5_1_2 + (szv61_6f.s_2_1 ?? 0);
        rsw1302014xml.RSW_2_5_1_2 = rsw1302014xml.RSW_2_5_1_2 + (szv61_6f.s_3_1 ?? 0);
       }
       #endregion
       #region "форма корректирующая"
       if (isKorr)
       {
        var rsw61Item2 = rsw61List.FirstOrDefault(x=>x.TypeInfoID==1 && x.StaffID==rsw61Item.StaffID)
                         ?? db.FormsRSW2014_1_Razd_6_1.FirstOrDefault(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 1 && x.StaffID == rsw61Item.StaffID);
        if (rsw61Item2 != null)
        {
         if (rsw61Item2.FormsRSW2014_1_Razd_6_6.Any(x => x.AccountPeriodYear == (int?)rsw61Item.YearKorr && x.AccountPeriodQuarter == rsw61Item.QuarterKorr))
         {
          var RSW_6_6 = rsw61Item2.FormsRSW2014_1_Razd_6_6.FirstOrDefault(x => x.AccountPeriodYear == (int?)rsw61Item.YearKorr && x.AccountPeriodQuarter == rsw61Item.QuarterKorr);
          rsw1302014xml.RSW_2_5_2_4 = rsw1302014xml.RSW_2_5_2_4 + (RSW_6_6.SumFeePFR_D ?? 0);
          rsw1302014xml.RSW_2_5_2_5 = rsw1302014xml.RSW_2_5_2_5 + (RSW_6_6.SumFeePFR_StrahD ?? 0);
          rsw1302014xml.RSW_2_5_2_6 = rsw1302014xml.RSW_2_5_2_6 + (RSW_6_6.SumFeePFR_NakopD ?? 0);
         }
        }
        else
         rsw1302014xml.RSW_2_5_2_4 = rsw1302014xml.RSW_2_5_2_4 + (0.00M);
       }
       #endregion

       #endregion

       StaffList SL = new StaffList();
       SL.Num = pp1;
       SL.FIO = ids.LastName + " " + ids.FirstName + " " + ids.MiddleName;
       SL.StaffID = ids.ID;
       SL.InsuranceNum = snils;
       SL.InfoType = rsw61InfoTypes[(int)rsw61Item.TypeInfoID - 1];
       SL.DateCreate = DateUnderwrite ?? DateTime.Now.Date;
       SL.FormsRSW_6_1_ID = rsw61Item.ID;

       empList.Add(SL);
      }
      dbStaffList.Dispose();
      #region "Обработка формы в целом"
      pach.rsw2014.Add(rsw1302014xml);
      #endregion 
      foreach (var employee in empList)
       pach.StaffList.Add(employee);
      #endregion 
      dbxmlrsw61.xmlInfo.Add(pach);

      dbxmlrsw61.SaveChanges();

      progressrsw++;
      updateProgressBar(progressrsw, pValive);

      #endregion 
     }
     packs_cnt_ALL = packs_cnt_ALL + pValive;
     dbxmlrsw61.Dispose();
    }
    #endregion

    #region "Формирование Пачек СЗВ-6-4"
    foreach (var clszv64 in szv64List_part)
    {
     bw.ReportProgress(0, "0");

     Dispatcher.UIThread.InvokeAsync(() =>
     {
      TitleLabel = "Подготовка данных СЗВ-6-4 для формирования пачек";
     }, DispatcherPriority.Normal);

     int pValive = Convert.ToInt16(Math.Ceiling(clszv64.Count() / 200d));
     int progressszv = 0;

     //Здесь цикл for по кол-ву файлов
     for (int c = 0; c < pValive; c++)
     {
      var tss = clszv64.Skip(c * 200).Take(200).ToList();

      #region "Создание XML для СЗВ-6-4"
      pachka_num++;

      pathPFR = $"PFR-700-Y-{year}-ORG-{regNum}-DCK-{pachka_num.ToString().PadLeft(5, '0')}-DPT-{"000000"}-DCK-{"00000"}.XML";

      //Пачка
      var pach = new xmlInfo
      {
       Num = pachka_num,
       CountDoc = tss.Count(),
       CountStaff = tss.Count(),
       DocType = "СЗВ-6-4",
       Year = year,
       Quarter = quarter,
       DateCreate = DateUnderwrite ?? DateTime.Now.Date,
       FileName = pathPFR,
       UniqGUID = guid
      };
      pach.InsurerID = Options.InsID;
      pach.FormatType = "rsw2014";

      if (xmlForRSW61 != 0)
       pach.ParentID = xmlForRSW61;
      #region "Обработка формы "СЗВ-6-4"""
      bool isKorr = false;
      if (tss.First().YearKorr != default(short?) && tss.First().YearKorr != 0)
      {
       pach.YearKorr = tss.First().YearKorr;
       pach.QuarterKorr = tss.First().QuarterKorr;
       isKorr = true;
      }

      dbxml.xmlInfo.Add(pach);

      dbxml.SaveChanges();

      rsw2014 szv64xml = new rsw2014 { 
       RSW_2_5_1_2 = 0.00M, 
       RSW_2_5_1_3 = 0.00M,
       RSW_2_5_2_4 = 0.00M,
       RSW_2_5_2_5 = 0.00M,
       RSW_2_5_2_6 = 0.00M,
       xmlInfo_ID = pach.ID
      };

      dbxml.rsw2014.Add(szv64xml);
      dbxml.SaveChanges();

      int pp1 = 0;

      foreach (var szv64Item in tss)
      {
       pp1++;

       var ids = szv64Item.Staff;
       var ss = "";
       string snils = ids.InsuranceNumber;

       if (ids.ControlNumber != default(int?))
       {
        ss = (ids.ControlNumber == default(int?) ? "" : ((int)ids.ControlNumber).ToString().PadLeft(2, '0'));
        snils = !string.IsNullOrEmpty(ids.InsuranceNumber) ? ids.InsuranceNumber.Substring(0, 3) + '-' +
                                                             ids.InsuranceNumber.Substring(3, 3) + '-' +
                                                             ids.InsuranceNumber.Substring(6, 3) + ' ' + ss : "";
       }
       #region "Обработка формы 'СЗВ-6-4'"
       #region "Расчет РСВ-1"
       pach.rsw2014.First().RSW_2_5_1_2 = pach.rsw2014.First().RSW_2_5_1_2 + (szv64Item.s_1_1 ?? 0);
       pach.rsw2014.First().RSW_2_5_1_2 = pach.rsw2014.First().RSW_2_5_1_2 + (szv64Item.s_2_1 ?? 0);
       pach.rsw2014.First().RSW_2_5_1_2 = pach.rsw2014.First().RSW_2_5_1_2 + (szv64Item.s_3_1 ?? 0);
       #endregion
       #region "Расчет РСВ-1 до освобождения"
       pach.rsw2014.First().RSW_2_5_1_3 = pach.rsw2014.First().RSW_2_5_1_3 + (szv64Item.SumFeePFR_Strah ?? 0);
       #endregion
       #region "Расчет РСВ-1 2014"
       if (isKorr)
       {
        var rsw61Item2 = rsw61List.FirstOrDefault(x => x.TypeInfoID == 1 && x.StaffID == szv64Item.StaffID)
                         ?? db.FormsRSW2014_1_Razd_6_1.FirstOrDefault(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 1 && x.StaffID == szv64Item.StaffID);
        if (rsw61Item2 != null)
        {
         if (rsw61Item2.FormsRSW2014_1_Razd_6_6.Any(x => x.AccountPeriodYear == (int?)szv64Item.YearKorr && x.AccountPeriodQuarter == szv64Item.QuarterKorr))
         {
          var RSW_6_6 = rsw61Item2.FormsRSW2014_1_Razd_6_6.FirstOrDefault(x => x.AccountPeriodYear == (int?)szv64Item.YearKorr && x.AccountPeriodQuarter == szv64Item.QuarterKorr);
          pach.rsw2014.First().RSW_2_5_2_4 = pach.rsw2014.First().RSW_2_5_2_4 + (RSW_6_6.SumFeePFR_D ?? 0);
          pach.rsw2014.First().RSW_2_5_2_5 = pach.rsw2014.First().RSW_2_5_2_5 + (RSW_6_6.SumFeePFR_StrahD ?? 0);
          pach.rsw2014.First().RSW_2_5_2_6 = pach.rsw2014.First().RSW_2_5_2_6 + (RSW_6_6.SumFeePFR_NakopD ?? 0);
         }
        }
        else
        {
         pach.rsw2014.First().RSW_2_5_2_5 = pach.rsw2014.First().RSW_2_5_2_5 + (szv64Item.SumFeePFR_Strah_D ?? 0);
         pach.rsw2014.First().RSW_2_5_2_6 = pach.rsw2014.First().RSW_2_5_2_6 + (szv64Item.SumFeePFR_Nakop_D ?? 0);
        }
       }
       #endregion   
       #endregion 
       StaffList SL = new StaffList { Num = pp1, FIO = ids.LastName + " " + ids.FirstName + " " + ids.MiddleName, StaffID = ids.ID, InsuranceNum = snils, InfoType = rsw61InfoTypes[(int)szv64Item.TypeInfoID - 1], DateCreate = DateUnderwrite ?? DateTime.Now.Date, XmlInfoID = pach.ID, FormsRSW_6_1_ID = szv64Item.ID };

       dbxml.StaffList.Add(SL);

      }
      dbxml.Entry(pach).State = EntityState.Modified;

      dbxml.SaveChanges();

      progressszv++;
      updateProgressBar(progressszv, pValive);
      #endregion
      #endregion
     }
     packs_cnt_ALL = packs_cnt_ALL + pValive;
    }
    #endregion

    #region "Формирование Пачек СЗВ-6-1"
    foreach (var clszv61 in szv61List_part)
    {
     bw.ReportProgress(0, "0");

     Dispatcher.UIThread.InvokeAsync(() =>
     {
      TitleLabel = "Подготовка данных СЗВ-6-1 для формирования пачек";
     }, DispatcherPriority.Normal);

     int pValive = Convert.ToInt16(Math.Ceiling(clszv61.Count() / 200d));
     int progressszv = 0;

     //Здесь цикл for по кол-ву файлов
     for (int c = 0; c < pValive; c++)
     {
      var tss = clszv61.Skip(c * 200).Take(200).ToList();

      #region "Создание XML для СЗВ-6-1"
      pachka_num++;

      pathPFR = $"PFR-700-Y-{year}-ORG-{regNum}-DCK-{pachka_num.ToString().PadLeft(5, '0')}-DPT-{"000000"}-DCK-{"00000"}.XML";

      //Пачка
      var pach = new xmlInfo
      {
       Num = pachka_num,
       CountDoc = tss.Count(),
       CountStaff = tss.Count(),
       DocType = "СЗВ-6-1",
       Year = year,
       Quarter = quarter,
       DateCreate = DateUnderwrite ?? DateTime.Now.Date,
       FileName = pathPFR,
       UniqGUID = guid
      };
      pach.InsurerID = Options.InsID;
      pach.FormatType = "rsw2014";

      if (xmlForRSW61 != 0)
       pach.ParentID = xmlForRSW61;
      #region "Обработка формы "СЗВ-6-1"""
      bool isKorr = false;
      if (tss.First().YearKorr != default(short?) && tss.First().YearKorr != 0)
      {
       pach.YearKorr = tss.First().YearKorr;
       pach.QuarterKorr = tss.First().QuarterKorr;
       isKorr = true;
      }

      dbxml.xmlInfo.Add(pach);

      dbxml.SaveChanges();

      rsw2014 szv61xml = new rsw2014
      {
       RSW_2_5_1_2 = 0.00M,
       RSW_2_5_1_3 = 0.00M,
       RSW_2_5_2_4 = 0.00M,
       RSW_2_5_2_5 = 0.00M,
       RSW_2_5_2_6 = 0.00M,
       xmlInfo_ID = pach.ID
      };

      dbxml.rsw2014.Add(szv61xml);
      dbxml.SaveChanges();

      int pp1 = 0;

      foreach (var szv61Item in tss)
      {
       pp1++;

       var ids = szv61Item.Staff;
       var ss = "";
       string snils = ids.InsuranceNumber;

       if (ids.ControlNumber != default(int?))
       {
        ss = (ids.ControlNumber == default(int?) ? "" : ((int)ids.ControlNumber).ToString().PadLeft(2, '0'));
        snils = !string.IsNullOrEmpty(ids.InsuranceNumber) ? ids.InsuranceNumber.Substring(0, 3) + '-' +
                                                             ids.InsuranceNumber.Substring(3, 3) + '-' +
                                                             ids.InsuranceNumber.Substring(6, 3) + ' ' + ss : "";
       }
       #region "Обработка формы 'СЗВ-6-1'"
       #region "Расчет РСВ-1"
       for (int m = 1; m <= 12; m++)
       {
        var propName = "s_" + m.ToString() + "_0";
        pach.rsw2014.First().RSW_2_5_1_2 = pach.rsw2014.First().RSW_2_5_1_2 + ((szv61Item.GetType().GetProperty(propName).GetValue(szv61Item, null) != null) ? (decimal?)szv61Item.GetType().GetProperty(propName).GetValue(szv61Item, null) : (decimal?)0.00M);
       }
       #endregion
       #region "Расчет РСВ-1 до освобождения"
       pach.rsw2014.First().RSW_2_5_1_3 = pach.rsw2014.First().RSW_2_5_1_3 + (szv61Item.SumFeePFR_Strah ?? 0);
       #endregion
       #region "Расчет РСВ-1 2014"
       if (isKorr)
       {
        var rsw61Item2 = rsw61List.FirstOrDefault(x => x.TypeInfoID == 1 && x.StaffID == szv61Item.StaffID)
                         ?? db.FormsRSW2014_1_Razd_6_1.FirstOrDefault(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 1 && x.StaffID == szv61Item.StaffID);
        if (rsw61Item2 != null)
        {
         if (rsw61Item2.FormsRSW2014_1_Razd_6_6.Any(x => x.AccountPeriodYear == (int?)szv61Item.YearKorr && x.AccountPeriodQuarter == szv61Item.QuarterKorr))
         {
          var RSW_6_6 = rsw61Item2.FormsRSW2014_1_Razd_6_6.FirstOrDefault(x => x.AccountPeriodYear == (int?)szv61Item.YearKorr && x.AccountPeriodQuarter == szv61Item.QuarterKorr);
          pach.rsw2014.First().RSW_2_5_2_4 = pach.rsw2014.First().RSW_2_5_2_4 + (RSW_6_6.SumFeePFR_D ?? 0);
          pach.rsw2014.First().RSW_2_5_2_5 = pach.rsw2014.First().RSW_2_5_2_5 + (RSW_6_6.SumFeePFR_StrahD ?? 0);
          pach.rsw2014.First().RSW_2_5_2_6 = pach.rsw2014.First().RSW_2_5_2_6 + (RSW_6_6.SumFeePFR_NakopD ?? 0);
         }
        }
        else
        {
         pach.rsw2014.First().RSW_2_5_2_5 = pach.rsw2014.First().RSW_2_5_2_5 + (szv61Item.SumFeePFR_Strah_D ?? 0);
         pach.rsw2014.First().RSW_2_5_2_6 = pach.rsw2014.First().RSW_2_5_2_6 + (szv61Item.SumFeePFR_Nakop_D ?? 0);
        }
       }
       #endregion
       #endregion 
       StaffList SL = new StaffList { Num = pp1, FIO = ids.LastName + " " + ids.FirstName + " " + ids.MiddleName, StaffID = ids.ID, InsuranceNum = snils, InfoType = rsw61InfoTypes[(int)szv61Item.TypeInfoID - 1], DateCreate = DateUnderwrite ?? DateTime.Now.Date, XmlInfoID = pach.ID, FormsRSW_6_1_ID = szv61Item.ID };

       dbxml.StaffList.Add(SL);

      }

      dbxml.Entry(pach).State = EntityState.Modified;

      dbxml.SaveChanges();

      progressszv++;
      updateProgressBar(progressszv, pValive);
      #endregion
      #endregion
     }
     packs_cnt_ALL = packs_cnt_ALL + pValive;
    }
    #endregion

    #region "Формирование Пачек СЗВ-6-2"
    foreach (var clszv62 in szv62List_part)
    {
     bw.ReportProgress(0, "0");

     Dispatcher.UIThread.InvokeAsync(() =>
     {
      TitleLabel = "Подготовка данных СЗВ-6-1 для формирования пачек";
     }, DispatcherPriority.Normal);

     int pValive = Convert.ToInt16(Math.Ceiling(clszv62.Count() / 200d));
     int progressszv = 0;

     //Здесь цикл for по кол-ву файлов
     for (int c = 0; c < pValive; c++)
     {
      var tss = clszv62.Skip(c * 200).Take(200).ToList();

      #region "Создание XML для СЗВ-6-2"
      pachka_num++;

      pathPFR = $"PFR-700-Y-{year}-ORG-{regNum}-DCK-{pachka_num.ToString().PadLeft(5, '0')}-DPT-{"000000"}-DCK-{"00000"}.XML";

      //Пачка
      var pach = new xmlInfo
      {
       Num = pachka_num,
       CountDoc = tss.Count(),
       CountStaff = tss.Count(),
       DocType = "СЗВ-6-2",
       Year = year,
       Quarter = quarter,
       DateCreate = DateUnderwrite ?? DateTime.Now.Date,
       FileName = pathPFR,
       UniqGUID = guid
      };
      pach.InsurerID = Options.InsID;
      pach.FormatType = "rsw2014";

      if (xmlForRSW61 != 0)
       pach.ParentID = xmlForRSW61;

      #region "Обработка формы "СЗВ-6-2"""
      bool isKorr = false;
      if (tss.First().YearKorr != default(short?) && tss.First().YearKorr != 0)
      {
       pach.YearKorr = tss.First().YearKorr;
       pach.QuarterKorr = tss.First().QuarterKorr;
       isKorr = true;
      }

      dbxml.xmlInfo.Add(pach);

      dbxml.SaveChanges();

      rsw2014 szv62xml = new rsw2014
      {
       RSW_2_5_1_2 = 0.00M,
       RSW_2_5_1_3 = 0.00M,
       RSW_2_5_2_4 = 0.00M,
       RSW_2_5_2_5 = 0.00M,
       RSW_2_5_2_6 = 0.00M,
       xmlInfo_ID = pach.ID
      };

      dbxml.rsw2014.Add(szv62xml);
      dbxml.SaveChanges();

      int pp1 = 0;

      foreach (var szv62Item in tss)
      {
       pp1++;

       var ids = szv62Item.Staff;
       var ss = "";
       string snils = ids.InsuranceNumber;

       if (ids.ControlNumber != default(int?))
       {
        ss = (ids.ControlNumber == default(int?) ? "" : ((int)ids.ControlNumber).ToString().PadLeft(2, '0'));
        snils = !string.IsNullOrEmpty(ids.InsuranceNumber) ? ids.InsuranceNumber.Substring(0, 3) + '-' +
                                                             ids.InsuranceNumber.Substring(3, 3) + '-' +
                                                             ids.InsuranceNumber.Substring(6, 3) + ' ' + ss : "";
       }
       #region "Обработка формы 'СЗВ-6-2'"
       #region "Расчет РСВ-1"
       for (int m = 1; m <= 12; m++)
       {
        var propName = "s_" + m.ToString() + "_0";
        pach.rsw2014.First().RSW_2_5_1_2 = pach.rsw2014.First().RSW_2_5_1_2 + ((szv62Item.GetType().GetProperty(propName).GetValue(szv62Item, null) != null) ? (decimal?)szv62Item.GetType().GetProperty(propName).GetValue(szv62Item, null) : (decimal?)0.00M);
       }
       #endregion
       #region "Расчет РСВ-1 до освобождения"
       pach.rsw2014.First().RSW_2_5_1_3 = pach.rsw2014.First().RSW_2_5_1_3 + (szv62Item.SumFeePFR_Strah ?? 0);
       #endregion
       #region "Расчет РСВ-1 2014"
       if (isKorr)
       {
        var rsw61Item2 = rsw61List.FirstOrDefault(x => x.TypeInfoID == 1 && x.StaffID == szv62Item.StaffID)
                         ?? db.FormsRSW2014_1_Razd_6_1.FirstOrDefault(x => x.InsurerID == Options.InsID && x.Year == year && x.Quarter == quarter && x.TypeInfoID == 1 && x.StaffID == szv62Item.StaffID);
        if (rsw61Item2 != null)
        {
         if (rsw61Item2.FormsRSW2014_1_Razd_6_6.Any(x => x.AccountPeriodYear == (int?)szv62Item.YearKorr && x.AccountPeriodQuarter == szv62Item.QuarterKorr))
         {
          var RSW_6_6 = rsw61Item2.FormsRSW2014_1_Razd_6_6.FirstOrDefault(x => x.AccountPeriodYear == (int?)szv62Item.YearKorr && x.AccountPeriodQuarter == szv62Item.QuarterKorr);
          pach.rsw2014.First().RSW_2_5_2_4 = pach.rsw2014.First().RSW_2_5_2_4 + (RSW_6_6.SumFeePFR_D ?? 0);
          pach.rsw2014.First().RSW_2_5_2_5 = pach.rsw2014.First().RSW_2_5_2_5 + (RSW_6_6.SumFeePFR_StrahD ?? 0);
          pach.rsw2014.First().RSW_2_5_2_6 = pach.rsw2014.First().RSW_2_5_2_6 + (RSW_6_6.SumFeePFR_NakopD ?? 0);
         }
        }
        else
        {
         pach.rsw2014.First().RSW_2_5_2_5 = pach.rsw2014.First().RSW_2_5_2_5 + (szv62Item.SumFeePFR_Strah_D ?? 0);
         pach.rsw2014.First().RSW_2_5_2_6 = pach.rsw2014.First().RSW_2_5_2_6 + (szv62Item.SumFeePFR_Nakop_D ?? 0);
        }
       }
       #endregion
       #endregion 
       StaffList SL = new StaffList { Num = pp1, FIO = ids.LastName + " " + ids.FirstName + " " + ids.MiddleName, StaffID = ids.ID, InsuranceNum = snils, InfoType = rsw61InfoTypes[(int)szv62Item.TypeInfoID - 1], DateCreate = DateUnderwrite ?? DateTime.Now.Date, XmlInfoID = pach.ID, FormsRSW_6_1_ID = szv62Item.ID };

       dbxml.StaffList.Add(SL);

      }
      dbxml.Entry(pach).State = EntityState.Modified;

      dbxml.SaveChanges();

      progressszv++;
      updateProgressBar(progressszv, pValive);
      #endregion
      #endregion
     }
     packs_cnt_ALL = packs_cnt_ALL + pValive;
    }
    #endregion

    #region "Сделаем Итоговую Запись по реестрам сформированных пачек"
    if (dbxml.xmlInfo.Any(x => x.UniqGUID == guid && x.DocType == "РСВ"))
    {
     bw.ReportProgress(0, "0");

     Dispatcher.UIThread.InvokeAsync(() =>
     {
      TitleLabel = "Подготовка данных РСВ-1 для формирования пачек";
     }, DispatcherPriority.Normal);

     //Загрузим первый документ
     var xmlRec = dbxml.xmlInfo.First(x => x.UniqGUID == guid && x.DocType == "РСВ");

     var rsw_source = db.FormsRSW2014_1_1.First(x => x.ID == xmlRec.SourceID);

     foreach (var rec in db.FormsRSW2014_1_Razd_2_5_1.Where(x => x.InsurerID == rsw_source.InsurerID && x.Year == rsw_source.Year && x.Quarter == rsw_source.Quarter && x.CorrectionNum == rsw_source.CorrectionNum))
     {
      db.FormsRSW2014_1_Razd_2_5_1.Remove(rec);
     }
     foreach (var rec in db.FormsRSW2014_1_Razd_2_5_2.Where(x => x.InsurerID == rsw_source.InsurerID && x.Year == rsw_source.Year && x.Quarter == rsw_source.Quarter && x.CorrectionNum == rsw_source.CorrectionNum))
     {
      db.FormsRSW2014_1_Razd_2_5_2.Remove(rec);
     }


     db.SaveChanges();

     FormsRSW2014_1_Razd_2_5_1 rsw_2_5_1 = new FormsRSW2014_1_Razd_2_5_1();
     FormsRSW2014_1_Razd_2_5_2 rsw_2_5_2 = new FormsRSW2014_1_Razd_2_5_2();

     long NumRec_2_5_2_5_1 = 0;
     long NumRec_2_5_2_5_2 = 0;

     foreach (var rec in dbxml.xmlInfo.Include(x => x.rsw2014).Where(x => x.UniqGUID == guid && (x.DocType == "ПФР" || x.DocType == "СЗВ-6-4" || x.DocType == "СЗВ-6-1" || x.DocType == "СЗВ-6-2")))
     {

      if (rec.YearKorr == default(int?))
      {
       NumRec_2_5_2_5_1 = NumRec_2_5_2_5_1 + 1;

       rsw_2_5_1 = new FormsRSW2014_1_Razd_2_5_1 {
        InsurerID = rsw_source.InsurerID,
        Year = rsw_source.Year,
        Quarter = rsw_source.Quarter,
        CorrectionNum = (byte)rsw_source.CorrectionNum,
        NumRec = NumRec_2_5_2_5_1,
        Col_2 = rec.rsw2014.First().RSW_2_5_1_2,
        Col_3 = rec.rsw2014.First().RSW_2_5_1_3,
        Col_4 = rec.CountStaff,
        Col_5 = rec.FileName
       };

       //Сохраним результат
       db.FormsRSW2014_1_Razd_2_5_1.Add(rsw_2_5_1);
      }
      if (rec.YearKorr != default(int?))
      {
       NumRec_2_5_2_5_2 = NumRec_2_5_2_5_2 + 1;
       rsw_2_5_2 = new FormsRSW2014_1_Razd_2_5_2 {
        InsurerID = rsw_source.InsurerID,
        Year = rsw_source.Year,
        Quarter = rsw_source.Quarter,
        CorrectionNum = (byte)rsw_source.CorrectionNum,
        NumRec = NumRec_2_5_2_5_2,
        Col_2_QuarterKorr = (byte)rec.QuarterKorr,
        Col_3_YearKorr = (long)rec.YearKorr,
        Col_4 = rec.rsw2014.First().RSW_2_5_2_4,
        Col_5 = rec.rsw2014.First().RSW_2_5_2_5,
        Col_6 = rec.rsw2014.First().RSW_2_5_2_6,
        Col_7 = rec.CountStaff,
        Col_8 = rec.FileName
       };

       //Сохраним результат
       db.FormsRSW2014_1_Razd_2_5_2.Add(rsw_2_5_2);
      }

     }

     db.SaveChanges();

     updateProgressBar(1, 1);
    }
    #endregion

    #region "Текст XML сформированных пачек (для сохранения из окна пачек)"
    foreach (var rec in dbxml.xmlInfo.Where(x => x.UniqGUID == guid && x.DocType != "РСВ").ToList())
    {
     string xml = rec.DocType == "ПФР" ? generateXML_RSW2014_6(rec)
                : rec.DocType == "СЗВ-6-4" ? generateXML_SZV_6_4(rec)
                : rec.DocType == "СЗВ-6-1" ? generateXML_SZV_6_1(rec)
                : generateXML_SZV_6_2(rec);
     // A pack row deleted by an earlier run may leave its text behind under the same ID.
     dbxml.xmlFile.RemoveRange(dbxml.xmlFile.Where(x => x.XmlInfoID == rec.ID));
     dbxml.xmlFile.Add(new xmlFile { XmlInfoID = rec.ID, XmlContent = xml });
    }
    dbxml.SaveChanges();
    #endregion
   }
   catch (Exception ex)
   {
    bwCancel("Ошибка", "Во время формирования пачек произошла ошибка! Код ошибки: " + ex.Message);
   }
   dbxml.Dispose();

   dbxml = new pfrXMLEntities();

   Dispatcher.UIThread.InvokeAsync(() => { this.numFrom = packs_cnt_ALL; }, DispatcherPriority.Normal);
   db.Dispose();
   db = new pu6Entities();
   #endregion 
  }
  #endregion 
 }
}
