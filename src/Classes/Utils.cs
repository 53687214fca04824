using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using PU.Models;

namespace PU.Classes
{
    /// <summary>
    /// Formatting and parsing helpers of the forms and their XML: sums, SNILS, registration numbers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// A sum as the PFR files and the prints write it: two decimals, a point, no grouping
        /// (1234.5 gives "1234.50"); null gives "0.00".
        /// </summary>
        public static string decToStr(decimal? d)
        {
            return (d ?? 0m).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Like decToStr with three decimals (rates, shares): 0.125 gives "0.125".
        /// </summary>
        public static string decToStr3(decimal? d)
        {
            return (d ?? 0m).ToString("0.000", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number in an XML element; a missing, empty or unreadable element gives 0. Both a point
        /// and a comma are taken as the decimal separator.
        /// </summary>
        public static decimal strToDec(XElement el)
        {
            if (el == null) return 0m;
            return strToDec(el.Value);
        }

        public static decimal strToDec(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return 0m;
            s = s.Trim().Replace(" ", "").Replace(",", ".");
            return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : 0m;
        }

        /// <summary>
        /// PFR registration number as ХХХ-ХХХ-ХХХХХХ: "087001012345" gives "087-001-012345". Anything
        /// but digits is dropped first; a number that is not 12 digits long is returned as given
        /// (trimmed), null as "".
        /// </summary>
        public static string ParseRegNum(string regNum)
        {
            if (string.IsNullOrWhiteSpace(regNum)) return "";
            string digits = new string(regNum.Where(char.IsDigit).ToArray());
            if (digits.Length != 12) return regNum.Trim();
            return digits.Substring(0, 3) + "-" + digits.Substring(3, 3) + "-" + digits.Substring(6, 6);
        }

        /// <summary>
        /// SNILS as ХХХ-ХХХ-ХХХ ХХ from the stored nine-digit number and its control number:
        /// ("112233445", 95) gives "112-233-445 95". The number is padded with leading zeros; when the
        /// control number is missing or out of range (0-99) it is computed. An empty number gives "".
        /// </summary>
        public static string ParseSNILS(string num, short? contrNum = null)
        {
            if (string.IsNullOrWhiteSpace(num)) return "";
            string digits = new string(num.Where(char.IsDigit).ToArray());
            if (digits.Length > 9) digits = digits.Substring(0, 9);
            digits = digits.PadLeft(9, '0');
            string contr = contrNum.HasValue && contrNum.Value >= 0 && contrNum.Value <= 99
                ? contrNum.Value.ToString("00")
                : GetControlSumSSN(digits);
            return digits.Substring(0, 3) + "-" + digits.Substring(3, 3) + "-" + digits.Substring(6, 3) + " " + contr;
        }

        /// <summary>
        /// Splits a SNILS as the XML files write it ("112-233-445 95") into its nine-digit number and
        /// control number. With getContrNum false only the number is taken.
        /// </summary>
        public static SNILSObject ParseSNILS_XML(string snils, bool getContrNum)
        {
            var res = new SNILSObject { num = "", contrNum = null };
            if (string.IsNullOrWhiteSpace(snils)) return res;
            string digits = new string(snils.Where(char.IsDigit).ToArray());
            if (digits.Length >= 11)
            {
                res.num = digits.Substring(0, 9);
                if (getContrNum) res.contrNum = byte.Parse(digits.Substring(9, 2));
            }
            else
            {
                res.num = digits.Length > 9 ? digits.Substring(0, 9) : digits.PadLeft(9, '0');
                if (getContrNum) res.contrNum = byte.Parse(GetControlSumSSN(res.num));
            }
            return res;
        }

        /// <summary>
        /// Control number of a SNILS ("XXX-XXX-XXX" or nine digits), two digits: each digit times its
        /// weight (9 for the first down to 1), summed; a sum under 100 is the number, 100 and 101 give
        /// 00, a larger sum is taken modulo 101 the same way.
        /// </summary>
        public static string GetControlSumSSN(string num)
        {
            string digits = new string((num ?? "").Where(char.IsDigit).ToArray());
            if (digits.Length > 9) digits = digits.Substring(0, 9);
            digits = digits.PadLeft(9, '0');
            int sum = 0;
            for (int i = 0; i < 9; i++)
                sum += (digits[i] - '0') * (9 - i);
            if (sum > 101) sum %= 101;
            if (sum == 100 || sum == 101) sum = 0;
            return sum.ToString("00");
        }

        /// <summary>
        /// True when the eleven digits of a SNILS carry the right control number.
        /// </summary>
        public static bool ValidateSSN(string snils)
        {
            if (string.IsNullOrEmpty(snils)) return false;
            string digits = new string(snils.Where(char.IsDigit).ToArray());
            if (digits.Length != 11 || digits.Length != snils.Length) return false;
            return GetControlSumSSN(digits.Substring(0, 9)) == digits.Substring(9, 2);
        }

        /// <summary>
        /// The text cut to the given length (for the fixed-size columns); null stays null.
        /// </summary>
        public static string checkStrLength(string s, int length)
        {
            if (s == null || s.Length <= length) return s;
            return s.Substring(0, length);
        }

        /// <summary>
        /// Sets every decimal property of the object to 0 and returns it (an empty section prints as a
        /// row of zeros).
        /// </summary>
        public static T SetZeroValues<T>(T obj)
        {
            if (obj == null) return obj;
            foreach (var p in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!p.CanWrite) continue;
                if (p.PropertyType == typeof(decimal) || p.PropertyType == typeof(decimal?))
                    p.SetValue(obj, 0m);
            }
            return obj;
        }

        /// <summary>
        /// A new entity with the same values: every property with a non-virtual setter (the scalars)
        /// is copied except ID, so the copy is saved as a new row; navigations and collections stay
        /// those of a new object.
        /// </summary>
        public static T Clone<T>(T source) where T : class, new()
        {
            if (source == null) return null;
            var copy = new T();
            foreach (var p in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                var setter = p.GetSetMethod();
                if (setter == null || setter.IsVirtual || !p.CanRead || p.Name == "ID") continue;
                p.SetValue(copy, p.GetValue(source));
            }
            return copy;
        }
    }
}
