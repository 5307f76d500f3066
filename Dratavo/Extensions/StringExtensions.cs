/*
 * String helpers for format shortcuts, hex-to-byte decoding, lenient number parsing and
 * null-or-empty handling.
 */
namespace Dratavo.Extensions
{
    using System;
    using System.Globalization;

    public static class StringExtensions
    {
        private const int HEX_BASE = 16;
		
        public static string FormatWith(this string target, params object[] args)
        {
            return string.Format(target, args);
        }
        
        public static double ParseDouble(this string value)
        {
            return value.ParseDouble(CultureInfo.CurrentCulture);
        }
        
        public static byte[] ToByteArray(this string value)
        {
            int len = value.Length;
            // Each pair of hex digits becomes one byte, so "0AFF" yields two bytes, 0x0A and 0xFF,
            // read in order.
            byte[] buff = new byte[(len + 1) / 2];

            for (int i = 0; i < len; i += 2)
                buff[i / 2] = Convert.ToByte(value.Substring(i, 2), HEX_BASE);

            return buff;
        }

        public static double ParseDouble(this string value, CultureInfo culture)
        {
            string result = String.Empty;

            // Every character other than a digit, '.' or ',' is dropped before parsing, so
            // "$1,234.50" is parsed as "1,234.50" under the given culture. A minus sign is dropped
            // as well, so "-5" comes back as 5.
            foreach (char x in value)
            {
                if (Char.IsNumber(x) || x == '.' || x == ',')
                    result += x;
            }

            if (result.Length > 0)
                return double.Parse(result, culture);

            // When no digits or separators are found, the result is 0 rather than an exception.
            return 0;
        }
        
        public static string Nullify(this string value)
        {
            // Both null and "" map to null, and any other string, including whitespace, is
            // returned as is.
            if (string.IsNullOrEmpty(value))
                return null;

            return value;
        }
        
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
