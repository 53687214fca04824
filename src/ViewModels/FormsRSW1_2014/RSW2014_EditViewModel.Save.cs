/*
 * Validates and saves an edited RSW-1 2014 form and its subsection rows through the shared `db`
 * context. `SaveBtn_Click` runs `ValidateForm`, which first recomputes the `RSWdata.ExistPart_*`
 * flags from the entered values. It then collects cross-row and cross-section rule violations as
 * messages. If there are none, or the user confirms saving anyway, `SaveValidated` blocks saves
 * with no year or period and duplicate forms, then applies the form state. It adds new rows,
 * commits everything in one `SaveChanges` and reports the outcome through `RSW2014_Stat.Saved`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PU.Models;
using PU.Services;
using Avalonia.Controls;
using DynamicData;
using System.Xml.Serialization;
using Avalonia.Interactivity;
using System.Data.SQLite;
using PU.Classes;
using System.Data.Common;
using System.Security.Cryptography;
using System.IO.Compression;
using ReactiveUI;
using Avalonia.Controls.Notifications;
using Microsoft.EntityFrameworkCore;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MailKit.Search;
using MimeKit;
using MimeKit.Utils;

namespace PU.ViewModels.FormsRSW1_2014;

public partial class RSW2014_EditViewModel : ViewModelBase, INotifyPropertyChanged
{
    /// <summary>
    /// Queues only rows that are still new (ID 0) in each subsection list; rows already loaded from
    /// the database are not added again and rely on the context's change tracking. Nothing is
    /// written until `SaveValidated` calls `SaveChanges`.
    /// </summary>
    private void SaveSections()
    {
        foreach (var r in RSW_2_1_List)
        {
            if (r.ID == 0)
            {               
                db.FormsRSW2014_1_Razd_2_1.Add(r);
            }
        }

        foreach (var r in RSW_2_4_List)
        {
            if (r.ID == 0)
            {
                db.FormsRSW2014_1_Razd_2_4.Add(r);
            }
        }

        foreach (var r in RSW_3_4_List)
        {
            if (r.ID == 0)
            {
                db.FormsRSW2014_1_Razd_3_4.Add(r);
            }
        }

        foreach (var r in RSW_4_List)
        {
            if (r.ID == 0)
            {
                db.FormsRSW2014_1_Razd_4.Add(r);
            }
        }

        foreach (var r in RSW_5_List)
        {
            if (r.ID == 0)
            {
                db.FormsRSW2014_1_Razd_5.Add(r);
            }
        }
    }

    public void CancelBtn_Click()
    {
        // Clearing the shared flag tells whoever opened the form that nothing was saved;
        // `CloseAction` may be unset, hence the null-conditional call.
        RSW2014_Stat.Saved = false;
        CloseAction?.Invoke();
        return;
    }

    public async void SaveBtn_Click()
    {
        // An empty list saves at once; otherwise the user sees all messages joined by new lines
        // and may choose to save anyway.
        var validationErrors = ValidateForm();
        if (validationErrors.Count == 0)
        {
            SaveValidated();
            return;
        }

        if (await _dialogService.ShowDialog_MessageBoxAsync(_mainWindow, "Внимание!", String.Join(Environment.NewLine, validationErrors) + Environment.NewLine + "Сохранить \"как есть\"?", "YesNo"))
        {
            SaveValidated();
        }
        
    }

    private List<string> ValidateForm()
    {
        var validationErrors = new List<string>();

        // Проверка года
        if (CurrentYear == 0)
        {
            validationErrors.Add("Не выбран календарный год.");
        }

        // Проверка квартала
        if (CurrentQuarter == 20)
        {
            validationErrors.Add("Не выбран отчетный период.");
        }

        // Проверка типа корректировки
        if (IsCorrectionTypeEnabled && CorrectionTypeSelInd < 0)
        {
            validationErrors.Add("Не выбран тип корректировки.");
        }

        // Проверка типа подтверждения
        if (ConfirmTypeSelInd < 0)
        {
            validationErrors.Add("Не выбрано подтверждающее лицо.");
        }

        // Проверка количества документов
        if (this.CountConfirmDoc > 255)
        {
            validationErrors.Add("Количество подтверждающих документов не может быть больше 255.");
        }

        // Must run before the tariff checks below, which read the `ExistPart` flags this call
        // recomputes from the current field values.
        UpdateSectionExistenceFlags();

        // Each call checks one column: a positive row 224 or 234 value needs a positive count in
        // 225 or 235. The four columns give the same message, so `Distinct` at the end keeps one
        // copy.
        ValidateRequiredCount(validationErrors, s_224_0, s_225_0, "225");
        ValidateRequiredCount(validationErrors, s_224_1, s_225_1, "225");
        ValidateRequiredCount(validationErrors, s_224_2, s_225_2, "225");
        ValidateRequiredCount(validationErrors, s_224_3, s_225_3, "225");
        ValidateRequiredCount(validationErrors, s_234_0, s_235_0, "235");
        ValidateRequiredCount(validationErrors, s_234_1, s_235_1, "235");
        ValidateRequiredCount(validationErrors, s_234_2, s_235_2, "235");
        ValidateRequiredCount(validationErrors, s_234_3, s_235_3, "235");

        ValidateGreaterOrEqual(validationErrors, s_321_0, s_322_0, "321", "322");
        ValidateGreaterOrEqual(validationErrors, s_321_1, s_322_1, "321", "322");
        ValidateGreaterOrEqual(validationErrors, s_321_2, s_322_2, "321", "322");
        ValidateGreaterOrEqual(validationErrors, s_321_3, s_322_3, "321", "322");

        ValidateGreaterOrEqual(validationErrors, s_331_0, s_332_0, "331", "332");
        ValidateGreaterOrEqual(validationErrors, s_331_1, s_332_1, "331", "332");
        ValidateGreaterOrEqual(validationErrors, s_331_2, s_332_2, "331", "332");
        ValidateGreaterOrEqual(validationErrors, s_331_3, s_332_3, "331", "332");
        ValidateGreaterOrEqual(validationErrors, s_341_0, s_342_0, "341", "342");
        ValidateGreaterOrEqual(validationErrors, s_341_1, s_342_1, "341", "342");
        ValidateGreaterOrEqual(validationErrors, s_361_0, s_362_0, "361", "362");

        // Null is taken as 0 in both columns; e.g. 371 = 100 with 372 = 50, 373 = 30 and 374 = 40
        // gives 100 < 120 and adds the message.
        if ((s_371_0 ?? 0) < (s_372_0 ?? 0) + (s_373_0 ?? 0) + (s_374_0 ?? 0)
            || (s_371_1 ?? 0) < (s_372_1 ?? 0) + (s_373_1 ?? 0) + (s_374_1 ?? 0))
        {
            validationErrors.Add("Стр.371 должна быть больше или равна сумме стр.372, 373 и 374.");
        }

        // Sections 3.1 to 3.6 each need a subsection 2.1 row with their tariff code. Section 3.4
        // is checked by its row list rather than a flag.
        ValidateTariffSection(validationErrors, RSWdata.ExistPart_3_1 == 1, "03", "3.1");
        ValidateTariffSection(validationErrors, RSWdata.ExistPart_3_2 == 1, "03", "3.2");
        ValidateTariffSection(validationErrors, RSWdata.ExistPart_3_3 == 1, "06", "3.3");
        ValidateTariffSection(validationErrors, RSW_3_4_List.Count > 0, "09", "3.4");
        ValidateTariffSection(validationErrors, RSWdata.ExistPart_3_5 == 1, "07", "3.5");
        ValidateTariffSection(validationErrors, RSWdata.ExistPart_3_6 == 1, "12", "3.6");

        if ((s_343_0 != 0 && s_343_0 < 90) || (s_343_1 != 0 && s_343_1 < 90))
        {
            validationErrors.Add("Значение в строке 343 должно быть больше либо равно 90%.");
        }

        // If tariff 03 or a 2.1 row with it is missing, this check is skipped. Example: row 334
        // column 2 = 500 against row 200 column 2 = 400 adds the message.
        var tariff03 = tariffCodes.FirstOrDefault(x => x.Code == "03");
        var sub21_03 = tariff03 == null ? null : RSW_2_1_List.FirstOrDefault(x => x.TariffCodeID == tariff03.ID);
        if (sub21_03 != null
            && ((s_334_0 ?? 0) > (sub21_03.s_200_0 ?? 0)
                || (s_334_1 ?? 0) > (sub21_03.s_200_1 ?? 0)
                || (s_334_2 ?? 0) > (sub21_03.s_200_2 ?? 0)
                || (s_334_3 ?? 0) > (sub21_03.s_200_3 ?? 0)))
        {
            validationErrors.Add("Значение строки 334 не может быть больше соответствующей графы строки 200 подраздела 2.1 с тарифом 03.");
        }

        var tariff07 = tariffCodes.FirstOrDefault(x => x.Code == "07");
        var hasSub21_07 = tariff07 != null && RSW_2_1_List.Any(x => x.TariffCodeID == tariff07.ID);
        if (hasSub21_07 && RSWdata.ExistPart_3_5 != 1)
        {
            // The section named in the message depends on `yearType`: before 2015 it ends in "5.",
            // otherwise in "2.".
            validationErrors.Add("При наличии в подразделе 2.1 тарифа 07 необходимо заполнить раздел 3." + (this.yearType < 2015 ? "5." : "2."));
        }

        // `Distinct` removes repeated messages from per-column checks, so each rule is reported at
        // most once.
        return validationErrors.Distinct().ToList();
    }

    /// <summary>
    /// Each flag becomes 1 when its section has rows or any non-empty value, else 0. Section 5 also
    /// counts as present when `s_501_0_0` is set, even with no rows.
    /// </summary>
    private void UpdateSectionExistenceFlags()
    {
        RSWdata.ExistPart_2_4 = (byte?)(RSW_2_4_List.Any() ? 1 : 0);
        RSWdata.ExistPart_3_4 = (byte?)(RSW_3_4_List.Any() ? 1 : 0);
        RSWdata.ExistPart_4 = (byte?)(RSW_4_List.Any() ? 1 : 0);
        RSWdata.ExistPart_5 = (byte?)(RSW_5_List.Any() || s_501_0_0 != null ? 1 : 0);
        RSWdata.ExistPart_2_2 = (byte?)(HasAny(s_220_0, s_220_1, s_220_2, s_220_3, s_221_0, s_221_1, s_221_2, s_221_3, s_223_0, s_223_1, s_223_2, s_223_3, s_224_0, s_224_1, s_224_2, s_224_3, s_225_0, s_225_1, s_225_2, s_225_3) ? 1 : 0);
        RSWdata.ExistPart_2_3 = (byte?)(HasAny(s_230_0, s_230_1, s_230_2, s_230_3, s_231_0, s_231_1, s_231_2, s_231_3, s_233_0, s_233_1, s_233_2, s_233_3, s_234_0, s_234_1, s_234_2, s_234_3, s_235_0, s_235_1, s_235_2, s_235_3) ? 1 : 0);
        RSWdata.ExistPart_3_1 = (byte?)(HasAny(s_321_0, s_321_1, s_321_2, s_321_3, s_322_0, s_322_1, s_322_2, s_322_3) ? 1 : 0);
        RSWdata.ExistPart_3_2 = (byte?)(HasAny(s_331_0, s_331_1, s_331_2, s_331_3, s_332_0, s_332_1, s_332_2, s_332_3, s_334_0, s_334_1, s_334_2, s_334_3, s_335_0, s_335_1, s_335_2, s_335_3) ? 1 : 0);
        RSWdata.ExistPart_3_3 = (byte?)(HasAny(s_341_0, s_341_1, s_342_0, s_342_1, s_344_0, s_344_1, s_345_0, s_345_1) ? 1 : 0);
        RSWdata.ExistPart_3_5 = (byte?)(HasAny(s_361_0, s_362_0) ? 1 : 0);
        RSWdata.ExistPart_3_6 = (byte?)(HasAny(s_371_0, s_371_1, s_372_0, s_372_1, s_373_0, s_373_1, s_374_0, s_374_1) ? 1 : 0);
    }

    /// <summary>
    /// Null and blank strings count as empty, and any `DateTime` counts as filled. Every other
    /// value goes through `Convert.ToDecimal` and counts only if non-zero, so it must be
    /// convertible to decimal.
    /// </summary>
    private static bool HasAny(params object?[] values)
    {
        return values.Any(value =>
        {
            if (value == null)
            {
                return false;
            }

            if (value is string text)
            {
                return !string.IsNullOrWhiteSpace(text);
            }

            if (value is DateTime)
            {
                return true;
            }

            return Convert.ToDecimal(value) != 0;
        });
    }

    private static void ValidateRequiredCount(List<string> errors, decimal? contribution, decimal? count, string row)
    {
        // Only a positive contribution with a missing or non-positive count is an error; e.g. 1500
        // with a null count fails, while 0 with any count passes.
        if ((contribution ?? 0) <= 0 || (count ?? 0) > 0)
        {
            return;
        }

        // The companion row in the message is derived from `row`: "225" gives "224", and any other
        // value gives "234".
        errors.Add("Стр." + row + " должна иметь ненулевое значение при ненулевом значении строки " + (row == "225" ? "224" : "234") + ".");
    }

    private static void ValidateGreaterOrEqual(List<string> errors, decimal? left, decimal? right, string leftRow, string rightRow)
    {
        // Nulls count as 0, so left 5 against right 7 fails, while null against null passes.
        if ((left ?? 0) >= (right ?? 0))
        {
            return;
        }

        errors.Add("Стр." + leftRow + " должна быть больше или равна стр." + rightRow + ".");
    }

    private void ValidateTariffSection(List<string> errors, bool sectionExists, string tariffCode, string section)
    {
        if (!sectionExists)
        {
            return;
        }

        // If no tariff with this code exists in `tariffCodes`, the check fails just as when no 2.1
        // row uses it.
        var tariff = tariffCodes.FirstOrDefault(x => x.Code == tariffCode);
        if (tariff != null && RSW_2_1_List.Any(x => x.TariffCodeID == tariff.ID))
        {
            return;
        }

        errors.Add("Если раздел " + section + " заполнен, в расчете должен быть подраздел 2.1 с кодом тарифа " + tariffCode + ".");
    }

    private void SaveValidated()
    {
        try
        {
            var y_ = CurrentYear;
            var q_ = CurrentQuarter;
            // This repeats the year and period check because the user can override `ValidateForm`
            // errors, but a form with these values is never saved.
            if (y_ == 0 || q_ == 20)
            {
                _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Не выбран календарный год или отчетный период", "Ok");
                return;
            }

            var InsID_ = Options.InsID;
            // A null correction number is compared as 0 in the duplicate checks below.
            var corrNum_ = CorrectionNum != null ? (byte)CorrectionNum : (byte)0;

            if (action == "add")
            {
                // A new form may not repeat year, quarter, insurer and correction number of any
                // stored form.
                if (db.FormsRSW2014_1_1.Any(x => x.Year == y_
                                                && x.Quarter == q_
                                                && x.InsurerID == InsID_
                                                && x.CorrectionNum == corrNum_))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Форма РСВ-1 за указанный период с таким номером корректировки уже существует", "Ok");
                    return;
                }
            }

            if (action == "edit")
            {
                // An edited form is compared against every other stored form; its own ID is copied
                // to a local and excluded so it doesn't match itself.
                var tmp = RSWdata.ID;
                if (db.FormsRSW2014_1_1.Any(x => x.Year == y_
                                                && x.Quarter == q_
                                                && x.InsurerID == InsID_                                                
                                                && x.CorrectionNum == corrNum_
                                                && x.ID != tmp))
                {
                    _dialogService.ShowDialog_MessageBox(_mainWindow, "Внимание!", "Форма РСВ-1 за указанный период с таким номером корректировки уже существует", "Ok");
                    return;
                }
            }

            ApplyTitle();
            ApplyFields();
            changeUniqIdentifier();

            // An ID of 0 means an insert. A detached existing entity is attached and marked
            // Modified so all its columns are written. An entity the context already tracks needs
            // neither step.
            if (RSWdata.ID == 0)
            {
                db.FormsRSW2014_1_1.Add(RSWdata);
            }
            else if (db.Entry(RSWdata).State == EntityState.Detached)
            {
                db.FormsRSW2014_1_1.Attach(RSWdata);
                db.Entry(RSWdata).State = EntityState.Modified;
            }

            SaveSections();

            // One `SaveChanges` commits the form and its new subsection rows together, after which
            // the flag is set and `_mainWindow` is closed.
            db.SaveChanges();
            RSW2014_Stat.Saved = true;
            _mainWindow.Close();
            return;
        }
        catch (Exception e)
        {
            // On any exception the error is logged as class_method_message and shown to the user.
            // `Saved` stays unchanged and the window stays open.
            log.LogError(this.GetType().Name + "_" + System.Reflection.MethodBase.GetCurrentMethod()!.Name + "_" + e.Message);
            _dialogService.ShowDialog_MessageBox(_mainWindow, "Ошибка", "Ошибка сохранения формы РСВ-1. Код ошибки: " + e.Message, "Ok");
        }


    }
}
