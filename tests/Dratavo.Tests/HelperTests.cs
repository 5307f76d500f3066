/*
 * Tests the Dratavo helpers one type at a time: CustomKey equality and hashing, the country and
 * month lists, the InputValidation rules, PredicateBuilder expressions, RijndaelEncryption's
 * output layout and FileComparer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Dratavo;
using Xunit;

namespace Dratavo.Tests
{
    public class HelperTests
    {
        [Fact]
        public void EqualCustomKeysFindTheSameEntry()
        {
            // The dictionary uses CustomKeyComparer, so a new key built from the same values finds
            // the stored entry.
            var map = new Dictionary<CustomKey, string>(new CustomKey.CustomKeyComparer());
            map[new CustomKey(5, "a")] = "five";
            Assert.Equal("five", map[new CustomKey(5, "a")]);
            Assert.False(map.ContainsKey(new CustomKey(5, "b")));

            // Among many keys some share a hash; they are still different keys.
            var comparer = new CustomKey.CustomKeyComparer();
            var byHash = new Dictionary<int, CustomKey>();
            // The loop has no bound and stops only at the first hash shared by two keys, which
            // must then compare unequal.
            for (int i = 0; ; ++i)
            {
                var key = new CustomKey(i);
                if (byHash.TryGetValue(comparer.GetHashCode(key), out var other))
                {
                    Assert.False(comparer.Equals(key, other));
                    break;
                }
                byHash[comparer.GetHashCode(key)] = key;
            }
        }

        [Fact]
        public void CountriesComeInTheTableOrder()
        {
            var countries = CountryHelper.GetCountries();
            // The first entries follow the table, not alphabetical order: AX comes between AF and
            // AL.
            Assert.Equal(new[] { "AF", "AX", "AL" }, countries.Take(3).Select(c => c.Value));
            // Labels are upper case and keep non-ASCII letters such as Å.
            Assert.Equal("ÅLAND ISLANDS", countries[1].Label);
            Assert.Equal("GERMANY", countries.Single(c => c.Value == "DE").Label);
        }

        [Fact]
        public void MonthsAreNumberedWithTheCulturesNames()
        {
            var months = DateTimeHelper.GetMonths(new CultureInfo("de-DE").DateTimeFormat);
            Assert.Equal(Enumerable.Range(1, 12), months.Select(m => m.Value));
            Assert.Equal("Januar", months[0].Label);
            Assert.Equal("Dezember", months[11].Label);
            // MonthNames holds 13 entries, the last one empty for 12-month calendars, so Take(12)
            // keeps only the real names; with no argument GetMonths is expected to use the current
            // culture.
            Assert.Equal(DateTimeFormatInfo.CurrentInfo.MonthNames.Take(12), DateTimeHelper.GetMonths().Select(m => m.Label));
        }

        [Fact]
        public void ValidatorsAcceptAndRefuse()
        {
            // An empty birth date is accepted, and the date must be written year-month-day with
            // dashes.
            Assert.True(InputValidation.IsValidBirthDate("1990-05-17") && InputValidation.IsValidBirthDate(""));
            Assert.False(InputValidation.IsValidBirthDate("17.05.1990"));
            // secret has six characters and short has five.
            Assert.True(InputValidation.IsValidPassword("secret"));
            Assert.False(InputValidation.IsValidPassword("short"));
            Assert.True(InputValidation.IsValidSession("0123456789ABCDEF"));
            // A session is accepted in upper-case hex and refused in lower case.
            Assert.False(InputValidation.IsValidSession("0123456789abcdef"));
            Assert.True(InputValidation.IsValidGender("2"));
            Assert.False(InputValidation.IsValidGender("3"));
            Assert.True(InputValidation.IsValidIp("10.0.0.1"));
            Assert.False(InputValidation.IsValidIp("1.2.3.400"));
            Assert.True(InputValidation.IsValidSiteName("my site"));
            Assert.False(InputValidation.IsValidSiteName("x"));
            Assert.True(InputValidation.IsValidFirstName("Jo") && InputValidation.IsValidLastName(""));
            Assert.False(InputValidation.IsValidFirstName("J") || InputValidation.IsValidLastName("J"));
            // Region and city may be empty; DE is accepted as a country code and the three-letter
            // DEU is refused.
            Assert.True(InputValidation.IsValidRegionCode("") && InputValidation.IsValidCountryCode("DE"));
            Assert.False(InputValidation.IsValidRegionCode("D-") || InputValidation.IsValidCountryCode("DEU"));
            Assert.True(InputValidation.IsValidCity("") && InputValidation.IsValidCity("Bonn"));
            Assert.False(InputValidation.IsValidCity("B"));
            Assert.True(InputValidation.IsValidUserName("user_1"));
            Assert.False(InputValidation.IsValidUserName("user 1"));
            Assert.True(InputValidation.IsValidNumber("-1234567890"));
            Assert.False(InputValidation.IsValidNumber("12a"));
            Assert.True(InputValidation.IsValidEmail("jo.doe@mail.example.com"));
            Assert.False(InputValidation.IsValidEmail("jo@doe"));
            Assert.True(InputValidation.IsValidUrl("http://www.example.com/a/b.html"));
            // Only plain http is accepted, so the same host over https is refused.
            Assert.False(InputValidation.IsValidUrl("https://www.example.com/"));
            Assert.True(InputValidation.IsValidIconUrl("http://example.com/i.png"));
            // A short path is allowed for an icon, but the deeper folder path is not.
            Assert.False(InputValidation.IsValidIconUrl("http://example.com/icons/large/icon.png"));
            Assert.True(InputValidation.IsValidUpdateUrl("http://example.com/update/"));
            Assert.False(InputValidation.IsValidUpdateUrl("http://example.com/update?v=1"));
            Assert.True(InputValidation.IsValidHost("www.example.com") && InputValidation.IsValidReferrerHost("example.org"));
            // A host without a dot, such as localhost, is refused, and so is a name with a space.
            Assert.False(InputValidation.IsValidHost("localhost") || InputValidation.IsValidReferrerHost("a b.com"));
        }

        [Fact]
        public void PredicatesCombineInWhere()
        {
            var numbers = Enumerable.Range(1, 10).ToList().AsQueryable();
            // And chains start from True and Or chains from False, so the seed does not change the
            // result.
            var middle = PredicateBuilder.True<int>().And(n => n > 3).And(n => n < 7);
            var ends = PredicateBuilder.False<int>().Or(n => n == 1).Or(n => n == 10);
            Assert.Equal(new[] { 4, 5, 6 }, numbers.Where(middle));
            Assert.Equal(new[] { 1, 10 }, numbers.Where(ends));
            Assert.Equal(new[] { 1, 4, 5, 6, 10 }, numbers.Where(middle.Or(ends)));
            // No number is both between 3 and 7 and equal to 1 or 10.
            Assert.Empty(numbers.Where(middle.And(ends)));
        }

        [Fact]
        public void EncryptPrefixesTheIvToTheCipherText()
        {
            // The key is 32 bytes long, which sets AES to a 256-bit key below.
            var key = Enumerable.Range(0, 32).Select(i => (byte)i).ToArray();
            var data = Enumerable.Range(0, 20).Select(i => (byte)(i * 3)).ToArray();
            var result = RijndaelEncryption.Encrypt(key, data);
            // A 16-byte IV comes first, and then the 20 data bytes padded up to two 16-byte
            // blocks, which makes 32 bytes.
            Assert.Equal(16 + 32, result.Length);

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                // DecryptCbc takes the cipher text after the IV and the IV itself, with its
                // default PKCS7 padding.
                Assert.Equal(data, aes.DecryptCbc(result.Skip(16).ToArray(), result.Take(16).ToArray()));
            }
            // Two calls with the same key and data are expected to give different bytes.
            Assert.NotEqual(result, RijndaelEncryption.Encrypt(key, data));
        }

        [Fact]
        public void FilesCompareByContent()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                string a = Path.Combine(dir, "a"), b = Path.Combine(dir, "b"), c = Path.Combine(dir, "c"), d = Path.Combine(dir, "d");
                File.WriteAllText(a, "hello");
                File.WriteAllText(b, "hello");
                // c differs from a in the case of one letter, and d differs by one extra byte.
                File.WriteAllText(c, "hellO");
                File.WriteAllText(d, "hello!");
                Assert.True(FileComparer.CompareFiles(a, b));
                Assert.False(FileComparer.CompareFiles(a, c));
                Assert.False(FileComparer.CompareFiles(a, d));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
