/*
 * Covers the Dratavo.Extensions helpers: hex conversion and hashing, UTC normalization, file
 * pattern matching, enum descriptions, exception details, IP and number formatting, parsing and
 * string null handling.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using Dratavo.Extensions;
using Xunit;

namespace Dratavo.Tests
{
    public class ExtensionsTests
    {
        /// <summary>
        /// Each member tests one source of GetEnumDescription's text: a Description attribute, an
        /// XmlEnum attribute, or neither, in which case the member name is expected.
        /// </summary>
        enum Colour
        {
            [Description("Bright red")] Red,
            [XmlEnum("grn")] Green,
            Blue
        }

        [Fact]
        public void BytesAndHexConvert()
        {
            var bytes = new byte[] { 0x0A, 0xFF, 0x00 };
            // Hex is written in upper case, two digits per byte, so the leading zero of 0x0A is
            // kept.
            Assert.Equal("0AFF00", bytes.ToHexString());
            Assert.Equal(bytes, "0AFF00".ToByteArray());
            // The expected digest is 40 lower-case hex digits, so unlike ToHexString this result
            // is lower case.
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Encoding.ASCII.GetBytes("abc").ComputeHash());
        }

        [Fact]
        public void OnlyLocalTimesAreConverted()
        {
            var local = new DateTime(2020, 6, 1, 12, 0, 0, DateTimeKind.Local);
            var utc = new DateTime(2020, 6, 1, 12, 0, 0, DateTimeKind.Utc);
            // No kind is given, so Kind is Unspecified, and the test expects it to stay so rather
            // than be converted as a local time.
            var unspecified = new DateTime(2020, 6, 1, 12, 0, 0);
            Assert.Equal(local.ToUniversalTime(), local.NormalizeToUtc());
            Assert.Equal(DateTimeKind.Utc, local.NormalizeToUtc().Kind);
            Assert.Equal(utc, utc.NormalizeToUtc());
            Assert.Equal(DateTimeKind.Unspecified, unspecified.NormalizeToUtc().Kind);
        }

        [Fact]
        public void MatchingFilesFollowEachPattern()
        {
            var dir = Directory.CreateTempSubdirectory();
            try
            {
                foreach (var name in new[] { "a.txt", "b.log", "c.bin" })
                    File.WriteAllText(Path.Combine(dir.FullName, name), "");
                // Patterns are separated by semicolons; c.bin matches neither, and the names come
                // back in pattern order.
                Assert.Equal(new[] { "a.txt", "b.log" }, dir.GetMatchingFiles("*.txt;*.log", SearchOption.TopDirectoryOnly).Select(f => f.Name));
            }
            finally
            {
                dir.Delete(true);
            }
        }

        [Fact]
        public void EnumDescriptionsPreferDescriptionThenXmlEnum()
        {
            Assert.Equal("Bright red", Colour.Red.GetEnumDescription());
            Assert.Equal("grn", Colour.Green.GetEnumDescription());
            Assert.Equal("Blue", Colour.Blue.GetEnumDescription());
        }

        [Fact]
        public void ExceptionDetailsWalkTheInnerExceptions()
        {
            var details = new InvalidOperationException("outer", new ArgumentException("inner")).GetExceptionDetails();
            // The outer exception's message must come before the inner exception's type in the
            // text.
            Assert.True(details.IndexOf("Message: outer") < details.IndexOf("Type: System.ArgumentException"));
            Assert.Contains("Message: inner", details);
        }

        [Fact]
        public void NumbersAndStringsFormat()
        {
            Assert.Equal(16909060L, IPAddress.Parse("1.2.3.4").ToInt64());
            Assert.Throws<ArgumentException>(() => IPAddress.Parse("2001:db8::1").ToInt64());
            Assert.Equal("123/456", 123456.ToModPath());
            Assert.Equal("a-1", "{0}-{1}".FormatWith("a", 1));
            // In de-DE the dot groups thousands and the comma is the decimal sign; the currency
            // text is expected to be skipped, and text with no number gives 0.
            Assert.Equal(1234.5, "EUR 1.234,5".ParseDouble(new CultureInfo("de-DE")));
            Assert.Equal(0, "n/a".ParseDouble(CultureInfo.InvariantCulture));
            Assert.Null("".Nullify());
            Assert.Equal("x", "x".Nullify());
            Assert.True(((string)null).IsNullOrEmpty());
            Assert.False("x".IsNullOrEmpty());
        }
    }
}
