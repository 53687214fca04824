using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DevExpress.XtraReports.UI;
using PU.Classes;
using PU.Models;

namespace PU.Reporting
{
    /// <summary>
    /// Универсальный авто-заполнитель XRLabel по соглашению имён вместо ручного биндинга.
    /// Правило: имя XRLabel ссылается на ключ в одном из переданных источников (case-insensitive).
    /// Builder не пишет <c>lblFoo.Text = …</c> вручную, а для не-1:1 полей использует overrides/computed.
    /// </summary>
    public static class ReportAutoFiller
    {
        /// <summary>
        /// Заполняет все XRLabel в report по соглашению имён.
        /// </summary>
        /// <param name="report">Загруженный DevExpress-отчёт.</param>
        /// <param name="dataSources">Источники значений (SZVForm, Insurer, виртуальный объект и т.п.).</param>
        /// <param name="overrides">Сопоставление lblName → ключ в источнике (например lblDateForm2 → DateForm2).</param>
        /// <param name="computed">Лейбл → функция, возвращающая готовое значение (для template-строк).</param>
        /// <param name="enableConventions">Включить конвенции period1–4, typeInfoIshod и т.п.</param>
        public static void Fill(
            XtraReport report,
            IEnumerable<object> dataSources,
            IDictionary<string, string> overrides = null,
            IDictionary<string, Func<string>> computed = null,
            bool enableConventions = true,
            bool clearUnmatched = false,
            bool logUnmatched = false)
        {
            if (report == null) return;
            // Null sources are dropped and a null collection becomes empty, so only computed
            // values can then fill controls.
            var sources = dataSources?.Where(s => s != null).ToList();
            if (sources == null)
                sources = new System.Collections.Generic.List<object>(0);
            // Copied with a case-insensitive comparer so control names match whatever comparer the
            // caller used; the caller's dictionaries are not modified. Keys that differ only by
            // case make the copy throw.
            overrides = overrides != null
                ? new Dictionary<string, string>(overrides, StringComparer.OrdinalIgnoreCase)
                : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            computed = computed != null
                ? new Dictionary<string, Func<string>>(computed, StringComparer.OrdinalIgnoreCase)
                : new Dictionary<string, Func<string>>(StringComparer.OrdinalIgnoreCase);

            var unmatched = logUnmatched ? new HashSet<string>(StringComparer.OrdinalIgnoreCase) : null;
            var controls = report.AllControls<XRLabel>()
                .Cast<DevExpress.XtraReports.UI.XRControl>()
                .Concat(report.AllControls<XRTableCell>().Cast<DevExpress.XtraReports.UI.XRControl>())
                .ToList();

            // Чистим expression bindings чтобы AfterReport не перезатирал наши тексты
            foreach (var ctrl in controls)
            {
                // Bindings are cleared on every control first, including ones nothing will fill,
                // so those keep only their designed text.
                try { ctrl.ExpressionBindings.Clear(); } catch { /* skip non-expression controls */ }
            }

            foreach (var ctrl in controls)
            {
                var name = ctrl.Name;
                if (string.IsNullOrEmpty(name)) continue;

                // 1) computed — приоритет: явный текст из функции
                if (computed.TryGetValue(name, out var compFn))
                {
                    try { SetControlText(ctrl, compFn() ?? ""); }
                    catch (Exception) { SetControlText(ctrl, ""); }
                    // This set collects the names that were filled. It feeds only the debug output
                    // below.
                    unmatched?.Add(name);
                    continue;
                }

                // 1b) конвенция типизируемых полей: period1–period4, typeInfoIshod и т.п.
                if (enableConventions && ctrl is XRLabel convLbl && TryApplyConvention(convLbl, sources))
                {
                    unmatched?.Add(name);
                    continue;
                }

                // 2) overrides / прямое имя
                string key = overrides.TryGetValue(name, out var alt) ? alt : name;
                // An override replaces the control name entirely, with no fallback to the
                // control's own name.
                var value = FindPropertyValue(key, sources);
                // A missing property and a null value are treated alike. Without clearUnmatched
                // the control keeps its template text.
                if (value != null)
                {
                    SetControlText(ctrl, FormatValue(value, key));
                    unmatched?.Add(name);
                }
                else if (clearUnmatched)
                {
                    SetControlText(ctrl, "");
                }
            }

            if (logUnmatched && unmatched != null)
            {
                foreach (var ctrl in controls)
                {
                    if (string.IsNullOrEmpty(ctrl.Name)) continue;
                    var matched = unmatched.Contains(ctrl.Name);
                    if (matched)
                        System.Diagnostics.Debug.WriteLine($"[ReportAutoFiller] {ctrl.Name} = {GetControlText(ctrl)}");
                    else
                        System.Diagnostics.Debug.WriteLine($"[ReportAutoFiller] {ctrl.Name} = (no match, skipped)");
                }
            }
        }

        /// <summary>
        /// The same fill under the names the report builders use: aliasMap = overrides,
        /// autoPickup = enableConventions, strict = clearUnmatched. fallbackByCaption (matching a
        /// control by its caption) is passed false by every caller and has no effect.
        /// </summary>
        public static void Fill(
            XtraReport report,
            IEnumerable<object> dataSources,
            IDictionary<string, string> aliasMap = null,
            IDictionary<string, Func<string>> computed = null,
            bool autoPickup = true,
            bool fallbackByCaption = false,
            bool strict = false,
            bool logUnmatched = false)
            => Fill(report, dataSources, aliasMap, computed, autoPickup, strict, logUnmatched);

        // ── Helpers ──────────────────────────────────────────────

        /// <summary>
        /// Устанавливает текст для любого типа контрола (XRLabel, XRTableCell и т.д.),
        /// приводя к типу явно — Label.Text в DevExpress может быть скрыт наследником.
        /// </summary>
        private static void SetControlText(DevExpress.XtraReports.UI.XRControl ctrl, string text)
        {
            if (ctrl is XRLabel lbl) { lbl.Text = text ?? ""; return; }
            if (ctrl is XRTableCell tc) { tc.Text = text ?? ""; return; }
            ctrl.Text = text ?? "";
        }

        /// <summary>
        /// Читает текущий текст контрола — приведение к конкретному типу
        /// обеспечивает доступ к Text (в DevExpress Text есть только в наследниках).
        /// </summary>
        private static string GetControlText(DevExpress.XtraReports.UI.XRControl ctrl)
        {
            if (ctrl is XRLabel lbl) return lbl.Text;
            if (ctrl is XRTableCell tc) return tc.Text;
            return ctrl.Text;
        }

        /// <summary>Выводит имена всех лейблов для отладки конвенций именования.</summary>
        public static void DumpControlNames(XtraReport report)
        {
            if (report == null) return;
            var count = 0;
            foreach (var lbl in report.AllControls<XRLabel>())
            {
                System.Diagnostics.Debug.WriteLine($"[ReportAutoFiller] {lbl.Name}");
                count++;
            }
        }

        private static object FindPropertyValue(string propName, List<object> sources)
        {
            if (string.IsNullOrEmpty(propName)) return null;
            foreach (var src in sources)
            {
                if (src == null) continue;
                // The first source that has the property wins even if its value is null, so source
                // order matters. Two properties differing only by case make GetProperty throw
                // AmbiguousMatchException.
                var prop = src.GetType().GetProperty(propName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (prop != null) return prop.GetValue(src);
            }
            return null;
        }

        /// <summary>
        /// Форматирует value для вывода в Label.Text.
        /// Правила:
        ///  - decimal?    → через decToStr (сумма, количества)
        ///  - DateTime?   → ToShortDateString() или пусто при MinValue
        ///  - DateTime    → ToShortDateString()
        ///  - bool        → "V" иначе ""
        ///  - enum        → ToString()
        ///  - остальное   → ToString()
        /// </summary>
        private static string FormatValue(object value, string propName)
        {
            if (value == null) return "";

            var t = value.GetType();
            t = Nullable.GetUnderlyingType(t) ?? t;
            // Decimals go through decToStr. Dates use the current culture's short format, and
            // MinValue prints empty. True prints "V" and false prints empty. Other primitives use
            // invariant culture, e.g. 1.5 prints "1.5" in any locale.
            if (t == typeof(decimal))
                return Utils.decToStr((decimal?)value);
            if (t == typeof(DateTime))
            {
                var dt = (DateTime)value;
                return dt == DateTime.MinValue ? "" : dt.ToShortDateString();
            }
            if (t == typeof(bool))
                return (bool)value ? "V" : "";
            if (t.IsEnum)
                return value.ToString();
            if (t.IsPrimitive && t != typeof(bool))
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            return value.ToString() ?? "";
        }

        /// <summary>
        /// Соглашения имён для типизируемых полей:
        ///  - period1–period4          → «V» если szv.Quarter == N
        ///  - typeInfoIshod/Korr/Otm   → «V» если szv.TypeInfoID == 1/2/3
        ///  - TypeContractTrud/Grazhd  → «V» если szv.TypeContract == 1/2
        ///  - periodKorr1–periodKorr4  → «V» если szv.TypeInfoID >= 2 &amp;&amp; QuarterKorr == N
        /// Возвращает true если конвенция применена (лейбл заполнен).
        /// </summary>
        private static bool TryApplyConvention(XRLabel lbl, List<object> sources)
        {
            var name = lbl.Name;
            if (string.IsNullOrEmpty(name)) return false;

            var szv = sources.OfType<FormsSZV_6_4>().FirstOrDefault();

            // period1–period4
            if ((name.StartsWith("period", StringComparison.OrdinalIgnoreCase)
                && !name.StartsWith("periodKorr", StringComparison.OrdinalIgnoreCase)
                && !name.StartsWith("periodYear", StringComparison.OrdinalIgnoreCase)))
            {
                // Every name starting with "period" other than periodKorr and periodYear is
                // handled here. A non-numeric suffix or a non-matching quarter returns false, and
                // the label falls through to property lookup.
                if (szv == null || !int.TryParse(name.Substring("period".Length), out int qNum))
                    return false;
                // С 2014 года квартал хранится как 3/6/9/0 — маппим номер лейбла через Year
                static int MapQuarterFor2014(int q)
                {
                    return q switch { 1 => 3, 2 => 6, 3 => 9, 4 => 0, _ => -1 };
                }
                // Example: Year 2015 with label period2 compares Quarter with 6; Year 2013
                // compares it with 2. From 2014 on, label numbers above 4 map to -1.
                var mappedQ = szv.Year >= 2014 ? MapQuarterFor2014(qNum) : qNum;
                if (szv.Quarter == mappedQ)
                {
                    lbl.Text = "V";
                    return true;
                }
                return false;
            }

            // The remaining conventions need a FormsSZV_6_4 among the sources.
            if (szv == null) return false;

            // typeInfoIshod / typeInfoKorr / typeInfoOtm
            if (name.Equals("typeInfoIshod", StringComparison.OrdinalIgnoreCase) && szv.TypeInfoID == 1) { lbl.Text = "V"; return true; }
            if (name.Equals("typeInfoKorr", StringComparison.OrdinalIgnoreCase) && szv.TypeInfoID == 2) { lbl.Text = "V"; return true; }
            if (name.Equals("typeInfoOtm", StringComparison.OrdinalIgnoreCase) && szv.TypeInfoID == 3) { lbl.Text = "V"; return true; }

            // TypeContractTrud / TypeContractGrazhd
            if (name.Equals("TypeContractTrud", StringComparison.OrdinalIgnoreCase) && szv.TypeContract == 1) { lbl.Text = "V"; return true; }
            if (name.Equals("TypeContractGrazhd", StringComparison.OrdinalIgnoreCase) && szv.TypeContract == 2) { lbl.Text = "V"; return true; }

            // periodKorr1–periodKorr4
            if (name.StartsWith("periodKorr", StringComparison.OrdinalIgnoreCase)
                && szv.TypeInfoID >= 2
                && int.TryParse(name.Substring("periodKorr".Length), out int qkNum)
                && szv.QuarterKorr == qkNum)
            {
                // Correction labels apply only when TypeInfoID is 2 or more. QuarterKorr is
                // compared with the raw label number, without the 2014 mapping.
                lbl.Text = "V";
                return true;
            }

            return false;
        }
    }
}
