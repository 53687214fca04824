/*
 * Pins the formatting and parsing helpers that the XML files, prints and imports rely on. It
 * covers SNILS with its control number, grouped registration numbers, and sums written and read
 * the same way whatever the culture.
 */
using System.Globalization;
using System.Threading;
using System.Xml.Linq;
using PU.Classes;
using Xunit;

namespace PU.Tests.Data
{
    /// <summary>
    /// The rules of the helpers the XML files, prints and imports rest on.
    /// </summary>
    public class UtilsTests
    {
        /// <summary>
        /// The number is zero-padded to nine digits and grouped 3-3-3. A missing or out-of-range
        /// control number such as 100 is replaced by the computed one, which is 95 for 112233445.
        /// Empty input gives an empty string.
        /// </summary>
        [Theory]
        [InlineData("112233445", (short)95, "112-233-445 95")]
        [InlineData("12345", (short)7, "000-012-345 07")]
        [InlineData("112233445", null, "112-233-445 95")]
        [InlineData("112233445", (short)100, "112-233-445 95")]
        [InlineData("", (short)1, "")]
        public void SnilsIsWrittenWithItsControlNumber(string num, short? contr, string expected)
        {
            Assert.Equal(expected, Utils.ParseSNILS(num, contr));
        }

        /// <summary>
        /// The first nine digits are weighted 9 down to 1 and summed. 112233445 sums to 95, which
        /// matches its control number. 112233466 sums to 100, which gives 00. 999999999 sums to
        /// 405, and 405 mod 101 is 1, which gives 01. Ten digits or a letter fail.
        /// </summary>
        [Theory]
        [InlineData("11223344595", true)]
        [InlineData("11223344596", false)]
        [InlineData("1122334459", false)]
        [InlineData("11223346600", true)]
        [InlineData("99999999901", true)]
        [InlineData("1234567890a", false)]
        public void SnilsControlNumberIsChecked(string snils, bool valid)
        {
            Assert.Equal(valid, Utils.ValidateSSN(snils));
        }

        /// <summary>
        /// Separators are stripped. With contr false no control number is returned, and when the
        /// input lacks one it is computed.
        /// </summary>
        [Theory]
        [InlineData("112-233-445 95", true, "112233445", (byte)95)]
        [InlineData("112-233-445 95", false, "112233445", null)]
        [InlineData("112233445", true, "112233445", (byte)95)]
        public void SnilsFromXmlIsSplit(string snils, bool contr, string num, byte? contrNum)
        {
            var s = Utils.ParseSNILS_XML(snils, contr);
            Assert.Equal(num, s.num);
            Assert.Equal(contrNum, s.contrNum);
        }

        /// <summary>
        /// Twelve digits are grouped 3-3-6, and already grouped input stays as it is. Other lengths
        /// pass through unchanged, and null gives an empty string.
        /// </summary>
        [Theory]
        [InlineData("087001012345", "087-001-012345")]
        [InlineData("087-001-012345", "087-001-012345")]
        [InlineData("08700101", "08700101")]
        [InlineData(null, "")]
        public void RegistrationNumberIsGrouped(string regNum, string expected)
        {
            Assert.Equal(expected, Utils.ParseRegNum(regNum));
        }

        [Fact]
        public void SumsAreWrittenWithAPointWhateverTheCulture()
        {
            var old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                // ru-RU writes decimals with a comma, yet these show a point. 0.125 rounds to
                // 0.13, so midpoints round away from zero.
                Assert.Equal("1234567.50", Utils.decToStr(1234567.5m));
                Assert.Equal("0.00", Utils.decToStr(null));
                Assert.Equal("0.13", Utils.decToStr(0.125m));
                Assert.Equal("0.125", Utils.decToStr3(0.125m));
            }
            finally
            {
                // Culture is set per thread and xUnit reuses threads, so the old culture is
                // restored in finally.
                Thread.CurrentThread.CurrentCulture = old;
            }
        }

        [Fact]
        public void SumsAreReadFromXmlWithPointOrComma()
        {
            // Both a point and a comma parse, and a null element or empty text gives 0.
            Assert.Equal(1234.5m, Utils.strToDec(new XElement("a", "1234.50")));
            Assert.Equal(1234.5m, Utils.strToDec(new XElement("a", "1234,5")));
            Assert.Equal(0m, Utils.strToDec((XElement)null));
            Assert.Equal(0m, Utils.strToDec(new XElement("a", "")));
        }
    }
}
