/*
 * Reads a validation-result XML file and returns a complete HTML page as a string, with inline
 * styles. It first counts every check in the whole document by result code. It then writes the
 * form and file metadata, the service GUID and time, a summary table, and the coloured verdict.
 * After that it walks modules, then files, then nested check blocks, then checks. Each level is
 * rendered into its own buffer and kept only if it contains a non-success check, so empty
 * containers never appear. If the modules produce nothing while problem checks exist, those checks
 * are listed in one flat table instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace PU.Classes
{
    /// <summary>
    /// Converts a UPP (ФНС) validation result (.xml) to an HTML page.
    /// All tags are matched by local name.
    /// </summary>
    public static class UppHtmlConverter
    {
        private enum CheckKind { Success, Warning, Error, Gross }

        public static string ToHtml(string xmlPath)
        {
            // Load throws on a missing or malformed file, and nothing here catches it, so the
            // exception reaches the caller.
            var doc = XDocument.Load(xmlPath);
            var root = doc.Root;

            // The verification result lives in the <УПП> element,
            // otherwise the root itself is used.
            var upp = Find(root, "УПП") ?? root;

            // Classify every check by its verification code.
            var allChecks = doc.Descendants().Where(e => e.Name.LocalName == "Проверка").ToList();
            // Counts cover every check anywhere in the document, not only those under modules.
            // Success codes are ignored, and unrecognised codes land in errors through KindOf's
            // default.
            int warnings = 0, errors = 0, gross = 0;
            foreach (var check in allChecks)
            {
                switch (KindOf(CodeOf(check)))
                {
                    case CheckKind.Warning: warnings++; break;
                    case CheckKind.Error: errors++; break;
                    case CheckKind.Gross: gross++; break;
                }
            }

            // May be null. Text then returns an empty string, so the verdict is empty and no
            // verdict paragraph is written.
            var serviceInfo = Find(root, "СлужебнаяИнформация");
            string verdict = Text(serviceInfo, "РезультатПроверки");
            // A case-insensitive substring test. A verdict containing "не принят" is styled red,
            // and any other non-empty verdict, including a plain "принят", is styled green.
            bool isNotAccepted = verdict.IndexOf("не принят", StringComparison.OrdinalIgnoreCase) >= 0;

            // Every part of the page is appended to this one builder in display order. The CSS
            // classes defined below are the ones the Append helpers emit.
            var sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html>");
            sb.AppendLine("<html lang=\"ru\">");
            sb.AppendLine("<head>");
            sb.AppendLine("<meta charset=\"utf-8\"/>");
            sb.AppendLine("<title>УПП — протокол проверки</title>");
            sb.AppendLine("<style>");
            sb.AppendLine("body{font-family:Segoe UI,Tahoma,sans-serif;margin:24px;color:#222;line-height:1.4;}");
            sb.AppendLine("h1{font-size:22px;margin:0 0 8px;}");
            sb.AppendLine("h2{font-size:18px;margin:18px 0 8px;}");
            sb.AppendLine("h2.summary{text-align:center;}");
            sb.AppendLine("h3{font-size:15px;margin:14px 0 6px;}");
            sb.AppendLine(".meta{margin:0 0 16px;color:#444;}");
            sb.AppendLine("table{border-collapse:collapse;width:100%;margin:8px 0 16px;}");
            sb.AppendLine("th,td{border:1px solid #ccc;padding:6px 8px;vertical-align:top;text-align:left;}");
            sb.AppendLine("th{background:#f3f3f3;}");
            sb.AppendLine("table.summary{width:auto;margin:8px auto 12px;}");
            sb.AppendLine("table.summary th,table.summary td{text-align:center;min-width:140px;}");
            sb.AppendLine(".verdict{text-align:center;font-size:28px;font-weight:700;margin:4px 0 28px;}");
            sb.AppendLine(".ok{color:#0a7a2f;}");
            sb.AppendLine(".bad{color:#b00020;font-weight:600;}");
            sb.AppendLine(".warn{color:#8a5a00;font-weight:600;}");
            sb.AppendLine("tr.bad-row td{background:#fff4f4;}");
            sb.AppendLine("tr.warn-row td{background:#fff8e8;}");
            sb.AppendLine(".block{margin:8px 0 8px 12px;}");
            sb.AppendLine("ul{margin:4px 0 0 18px;padding:0;}");
            sb.AppendLine("</style>");
            sb.AppendLine("</head>");
            sb.AppendLine("<body>");
            sb.AppendLine("<h1>Унифицированный протокол проверки</h1>");

            AppendDocument(sb, Find(upp, "ПроверяемыйДокумент"));
            AppendService(sb, serviceInfo);

            sb.AppendLine("<h2 class=\"summary\">Результат проверки</h2>");
            sb.AppendLine("<table class=\"summary\">"
                + "<thead><tr><th>Предупреждений</th><th>Ошибок</th><th>Грубых ошибок</th></tr></thead>"
                + "<tbody><tr>");
            sb.Append("<td>").Append(warnings).Append("</td>");
            sb.Append("<td>").Append(errors).Append("</td>");
            sb.Append("<td>").Append(gross).AppendLine("</td>");
            sb.AppendLine("</tr></tbody></table>");

            if (!string.IsNullOrEmpty(verdict))
            {
                sb.Append("<p class=\"verdict ")
                    .Append(isNotAccepted ? "bad" : "ok")
                    .Append("\">").Append(Encode(verdict)).AppendLine("</p>");
            }

            // Sums the non-success checks that modules actually wrote. The fallback below uses it
            // to decide whether anything was rendered.
            int shown = 0;
            foreach (var module in Children(upp, "ПроверочныйМодуль"))
                shown += AppendModule(sb, module);

            // Leftover checks are shown only when no module wrote anything, so a check never
            // appears twice. This covers results whose checks sit outside the module, file and
            // block structure; they are then shown without block grouping.
            var leftover = allChecks.Where(c => KindOf(CodeOf(c)) != CheckKind.Success).ToList();
            if (shown == 0 && leftover.Count > 0)
            {
                sb.AppendLine("<h2>Ошибки</h2>");
                AppendChecksTable(sb, leftover);
            }

            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            return sb.ToString();
        }

        private static void AppendDocument(StringBuilder sb, XElement document)
        {
            if (document == null) return;
            // Only direct Файл children are read, and files with an empty or missing name are
            // dropped.
            var files = Children(document, "Файл").Select(f => Attr(f, "ИмяФайла"))
                .Where(n => !string.IsNullOrEmpty(n)).ToList();
            var formCode = Attr(document, "КодФормы");
            if (files.Count == 0 && string.IsNullOrEmpty(formCode)) return;

            sb.Append("<p class=\"meta\">");
            if (!string.IsNullOrEmpty(formCode)) sb.Append("Код формы: ").Append(Encode(formCode));
            if (files.Count > 0)
            {
                // The separator is written only when both parts exist, giving for example "Код
                // формы: X. Файл: a.xml, b.xml".
                if (!string.IsNullOrEmpty(formCode)) sb.Append(". ");
                sb.Append("Файл: ").Append(Encode(string.Join(", ", files)));
            }
            sb.AppendLine("</p>");
        }

        private static void AppendService(StringBuilder sb, XElement info)
        {
            if (info == null) return;
            var guid = Text(info, "GUID");
            var time = Text(info, "ДатаВремя");
            // If both values are missing or blank after trimming, no paragraph is emitted at all.
            if (string.IsNullOrEmpty(guid) && string.IsNullOrEmpty(time)) return;

            sb.Append("<p class=\"meta\">");
            if (!string.IsNullOrEmpty(guid)) sb.Append("GUID: ").Append(Encode(guid)).Append("<br/>");
            if (!string.IsNullOrEmpty(time)) sb.Append("Дата и время: ").Append(Encode(time));
            sb.AppendLine("</p>");
        }

        /// <summary>
        /// Writes one verification module (white checks may nest empty blocks,
        /// so the whole module is buffered and kept only when it has errors).
        /// Returns the number of non-success checks written.
        /// </summary>
        private static int AppendModule(StringBuilder sb, XElement module)
        {
            var body = new StringBuilder();
            int count = 0;
            // The expected nesting is module, then ПроверкаФайлов, then Файл, then Результат, then
            // БлокПроверок.
            foreach (var files in Children(module, "ПроверкаФайлов"))
            {
                foreach (var file in Children(files, "Файл"))
                {
                    var fileBody = new StringBuilder();
                    int fileCount = 0;
                    // If a file has no Результат, Child returns null and Children yields nothing,
                    // so fileCount stays 0.
                    foreach (var block in Children(Child(file, "Результат"), "БлокПроверок"))
                        fileCount += AppendBlock(fileBody, block);

                    // The file heading and its buffered blocks are discarded when none of its
                    // blocks had a non-success check.
                    if (fileCount == 0) continue;

                    var name = Attr(file, "ИмяФайла");
                    body.Append("<h3>Файл: ")
                        .Append(Encode(string.IsNullOrEmpty(name) ? "без имени" : name))
                        .AppendLine("</h3>");
                    body.Append(fileBody);
                    count += fileCount;
                }
            }

            // Returning before touching sb leaves the page unchanged for a module with only
            // successful checks.
            if (count == 0) return 0;

            var title = Attr(module, "Наименование");
            sb.Append("<h2>").Append(Encode(string.IsNullOrEmpty(title) ? "Ошибки" : title)).AppendLine("</h2>");
            sb.Append(body);
            return count;
        }

        /// <summary>
        /// Writes one check block with its checks and nested blocks.
        /// Returns the number of non-success checks written.
        /// </summary>
        private static int AppendBlock(StringBuilder sb, XElement block)
        {
            // Checks with code 00 are dropped here, so a table never lists successes.
            var checks = Children(block, "Проверка").Where(c => KindOf(CodeOf(c)) != CheckKind.Success).ToList();

            // Render nested blocks into a buffer first: a block whose own
            // checks are all white but which contains error blocks must not
            // be omitted, and empty ancestor blocks stay invisible.
            var inner = new StringBuilder();
            int innerCount = 0;
            foreach (var child in Children(block, "БлокПроверок"))
                innerCount += AppendBlock(inner, child);

            // Nothing is appended to sb when this block and all its descendants are clean.
            if (checks.Count == 0 && innerCount == 0) return 0;

            var name = Attr(block, "Название");
            var id = Attr(block, "ID");
            // Heading examples: name "A" with ID "5" gives "A (5)"; no name with ID "5" gives
            // "Блок 5"; neither gives "Блок проверок".
            if (string.IsNullOrEmpty(name)) name = string.IsNullOrEmpty(id) ? "Блок проверок" : "Блок " + id;
            else if (!string.IsNullOrEmpty(id)) name = name + " (" + id + ")";

            sb.Append("<div class=\"block\"><h3>").Append(Encode(name)).AppendLine("</h3>");
            if (checks.Count > 0) AppendChecksTable(sb, checks);
            sb.Append(inner);
            sb.AppendLine("</div>");
            // Includes the counts of all nested blocks, so a parent block keeps itself visible
            // when only a descendant has problems.
            return checks.Count + innerCount;
        }

        private static void AppendChecksTable(StringBuilder sb, IEnumerable<XElement> checks)
        {
            sb.AppendLine("<table><thead><tr>"
                + "<th>ID</th><th>Код</th><th>Описание</th><th>Ошибки</th>"
                + "</tr></thead><tbody>");

            foreach (var check in checks)
            {
                var kind = KindOf(CodeOf(check));
                // Every kind other than Warning (Error, Gross, or an unknown code) gets the red
                // styling.
                var rowClass = kind == CheckKind.Warning ? "warn-row" : "bad-row";
                var codeClass = kind == CheckKind.Warning ? "warn" : "bad";

                sb.Append("<tr class=\"").Append(rowClass).Append("\">");
                sb.Append("<td>").Append(Encode(Attr(check, "ID"))).Append("</td>");
                sb.Append("<td class=\"").Append(codeClass).Append("\">").Append(Encode(CodeOf(check))).Append("</td>");
                sb.Append("<td>").Append(Encode(Text(check, "ОписаниеПроверки"))).Append("</td><td>");
                // When the check has no Ошибки element, AppendErrors receives null and writes
                // nothing, leaving the cell empty.
                AppendErrors(sb, Child(check, "Ошибки"));
                sb.AppendLine("</td></tr>");
            }

            sb.AppendLine("</tbody></table>");
        }

        private static void AppendErrors(StringBuilder sb, XElement errors)
        {
            var items = Children(errors, "Ошибка").ToList();
            if (items.Count == 0) return;

            sb.AppendLine("<ul>");
            foreach (var error in items)
            {
                // Only non-empty fields become parts. For example, row 12 with path /a gives
                // "Строка: 12; Путь: /a". An error with no fields gives an empty list item.
                var parts = new List<string>();
                AddPart(parts, "Строка", Text(error, "Строка"));
                AddPart(parts, "Путь", Text(error, "ПутьДоЭлемента"));
                AddPart(parts, "Ожидалось", Text(error, "ОжидаемоеЗначение"));

                var obj = Child(error, "Объект");
                if (obj != null)
                {
                    var objName = Text(obj, "Наименование");
                    var objValue = Text(obj, "Значение");
                    // With no object name, only the value is shown; otherwise the text is "name:
                    // value".
                    var objText = string.IsNullOrEmpty(objName) ? objValue : objName + ": " + objValue;
                    AddPart(parts, "Объект", objText);
                }
                // The joined text is encoded once here, so the field values themselves are never
                // escaped twice.
                sb.Append("<li>").Append(Encode(string.Join("; ", parts))).AppendLine("</li>");
            }
            sb.AppendLine("</ul>");
        }

        private static void AddPart(List<string> parts, string title, string value)
        {
            if (!string.IsNullOrEmpty(value)) parts.Add(title + ": " + value);
        }

        private static string CodeOf(XElement check)
        {
            // A missing code yields an empty string, which KindOf classifies as an error.
            return (Text(check, "КодРезультата") ?? "").Trim();
        }

        /// <summary>
        /// Verification code: 00 success, 20 warning, 30 error, 50 gross error.
        /// Unknown codes are treated as errors so nothing is hidden.
        /// </summary>
        private static CheckKind KindOf(string code)
        {
            // Matching is exact string comparison, so values such as "0", "020" or "" all fall to
            // the default.
            switch (code)
            {
                case "00": return CheckKind.Success;
                case "20": return CheckKind.Warning;
                case "30": return CheckKind.Error;
                case "50": return CheckKind.Gross;
                default: return CheckKind.Error;
            }
        }

        private static XElement Find(XElement parent, string name)
        {
            if (parent == null) return null;
            // Returns the parent itself when it already has the wanted name. Otherwise it returns
            // the first matching descendant in document order, or null when there is none.
            if (parent.Name.LocalName == name) return parent;
            return parent.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
        }

        private static IEnumerable<XElement> Children(XElement parent, string name)
        {
            if (parent == null) return Enumerable.Empty<XElement>();
            // Looks only at direct children, unlike Find, which searches the whole subtree.
            return parent.Elements().Where(e => e.Name.LocalName == name);
        }

        private static XElement Child(XElement parent, string name)
        {
            return Children(parent, name).FirstOrDefault();
        }

        private static string Attr(XElement element, string name)
        {
            if (element == null) return "";
            // An attribute with no namespace is tried first, then any attribute with that local
            // name, such as a prefixed one. A missing attribute gives "".
            var a = element.Attribute(name) ?? element.Attributes().FirstOrDefault(x => x.Name.LocalName == name);
            return a?.Value ?? "";
        }

        private static string Text(XElement parent, string name)
        {
            // Value joins all descendant text. The result is trimmed, and a missing element gives
            // "" instead of null, so callers can test it with IsNullOrEmpty.
            return Child(parent, name)?.Value?.Trim() ?? "";
        }

        private static string Encode(string value)
        {
            if (string.IsNullOrEmpty(value)) return "";
            // The ampersand is replaced first so the entities added next are not escaped again.
            // CRLF is collapsed before newlines become <br/>, so each line break produces a single
            // tag.
            return value
                .Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("\"", "&quot;")
                .Replace("\r\n", "\n")
                .Replace("\n", "<br/>");
        }
    }
}
