// Stand-in for the external checker program ("ПО ПД", popd-checker) that PU's POPD window starts
// (the real one is a separate product, not available here). It takes the same arguments,
//     popd-checker --in <file.xml> --out <protocol.xml> [--xsd <schema.xsd>]...
// checks that the file is well-formed XML and, when a schema is given (--xsd, or the file's own
// xsi:schemaLocation / xsi:noNamespaceSchemaLocation), that it is valid against it, and writes
// the result as a protocol (<УПП>) in the form POPDViewModel and UppHtmlConverter read.
// Exit code: 0 no errors, 1 errors found, 2 the check could not run (message on stderr).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace PopdChecker
{
    internal static class Program
    {
        private const string XsiNs = "http://www.w3.org/2001/XMLSchema-instance";

        private static int Main(string[] args)
        {
            string input = null, output = null;
            var schemas = new List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--in": input = args[i + 1]; break;
                    case "--out": output = args[i + 1]; break;
                    case "--xsd": schemas.Add(args[i + 1]); break;
                }
            }
            if (input == null || output == null || args.Length % 2 != 0)
            {
                Console.Error.WriteLine("Usage: popd-checker --in <file.xml> --out <protocol.xml> [--xsd <schema.xsd>]...");
                return 2;
            }
            if (!File.Exists(input))
            {
                Console.Error.WriteLine("Файл не найден: " + input);
                return 2;
            }

            try
            {
                // Reports in windows-1251 are common; the code pages come from this provider.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                var formErrors = new List<XElement>();
                var schemaErrors = new List<XElement>();
                bool schemaUsed = Check(input, schemas, formErrors, schemaErrors);

                var checks = new List<XElement>
                {
                    CheckBlock("1", "Проверка формата файла",
                        Check("1.1", "Файл является правильно построенным XML-документом", formErrors)),
                };
                // Without a schema, or when the file is not well-formed, no schema check is made.
                if (schemaUsed && formErrors.Count == 0)
                    checks.Add(CheckBlock("2", "Проверка соответствия XSD-схеме",
                        Check("2.1", "Документ соответствует XSD-схеме", schemaErrors)));

                bool failed = formErrors.Count > 0 || schemaErrors.Count > 0;
                var protocol = new XElement("УПП",
                    new XElement("ПроверяемыйДокумент", new XElement("Файл", new XAttribute("ИмяФайла", Path.GetFileName(input)))),
                    new XElement("СлужебнаяИнформация",
                        new XElement("GUID", Guid.NewGuid().ToString()),
                        new XElement("ДатаВремя", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")),
                        new XElement("РезультатПроверки", failed ? "Документ не принят" : "Документ принят")),
                    new XElement("ПроверочныйМодуль", new XAttribute("Наименование", "Проверка XML-файла"),
                        new XElement("ПроверкаФайлов",
                            new XElement("Файл", new XAttribute("ИмяФайла", Path.GetFileName(input)),
                                new XElement("Результат", checks)))));
                new XDocument(new XDeclaration("1.0", "utf-8", null), protocol).Save(output);
                Console.WriteLine(failed ? "Документ не принят" : "Документ принят");
                return failed ? 1 : 0;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlSchemaException || ex is XmlException)
            {
                // An unreadable input or schema, or an unwritable protocol: the check did not run.
                Console.Error.WriteLine(ex.Message);
                return 2;
            }
        }

        /// <summary>
        /// Reads the file once: XML syntax errors go to formErrors, schema errors to schemaErrors.
        /// Returns whether a schema took part.
        /// </summary>
        private static bool Check(string input, List<string> schemas, List<XElement> formErrors, List<XElement> schemaErrors)
        {
            bool schemaUsed = schemas.Count > 0 || NamesSchema(input);
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = new XmlUrlResolver() };
            if (schemaUsed)
            {
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
                foreach (var xsd in schemas) settings.Schemas.Add(null, Path.GetFullPath(xsd));
            }

            var path = new Stack<string>();
            XmlReader reader = null;
            settings.ValidationEventHandler += (_, e) =>
            {
                if (e.Severity == XmlSeverityType.Error)
                    schemaErrors.Add(Error(e.Exception.LineNumber, CurrentPath(path, reader), reader?.Name, e.Message));
            };
            using (reader = XmlReader.Create(Path.GetFullPath(input), settings))
            {
                try
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement) path.Push(reader.Name);
                        else if (reader.NodeType == XmlNodeType.EndElement && path.Count > 0) path.Pop();
                    }
                }
                catch (XmlException ex)
                {
                    formErrors.Add(Error(ex.LineNumber, CurrentPath(path, null), "", ex.Message));
                }
            }
            return schemaUsed;
        }

        private static bool NamesSchema(string input)
        {
            try
            {
                using var reader = XmlReader.Create(input, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
                reader.MoveToContent();
                return reader.GetAttribute("schemaLocation", XsiNs) != null || reader.GetAttribute("noNamespaceSchemaLocation", XsiNs) != null;
            }
            catch (XmlException)
            {
                return false; // the full read reports it
            }
        }

        private static string CurrentPath(Stack<string> path, XmlReader reader)
        {
            var parts = path.Reverse().ToList();
            if (reader != null && reader.NodeType == XmlNodeType.Element && reader.IsEmptyElement) parts.Add(reader.Name);
            if (reader != null && reader.NodeType == XmlNodeType.Attribute) parts.Add("@" + reader.Name);
            return "/" + string.Join("/", parts);
        }

        private static XElement Error(int line, string path, string name, string message) =>
            new XElement("Ошибка",
                new XElement("Строка", line),
                new XElement("ПутьДоЭлемента", path),
                new XElement("Объект", new XElement("Наименование", name), new XElement("Значение", message)));

        private static XElement CheckBlock(string id, string name, XElement check) =>
            new XElement("БлокПроверок", new XAttribute("ID", id), new XAttribute("Название", name), check);

        // Code 00 passed, 50 gross error (the document is not accepted).
        private static XElement Check(string id, string description, List<XElement> errors) =>
            new XElement("Проверка", new XAttribute("ID", id),
                new XElement("КодРезультата", errors.Count == 0 ? "00" : "50"),
                new XElement("ОписаниеПроверки", description),
                errors.Count == 0 ? null : new XElement("Ошибки", errors));
    }
}
