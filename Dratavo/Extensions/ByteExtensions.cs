/*
 * Renders byte arrays as text, either as uppercase hex with two digits per byte or as a lowercase
 * hex SHA-1 digest.
 */
namespace Dratavo.Extensions
{
    using System;
    using System.Security.Cryptography;

    public static class ByteExtensions
    {
        public static string ToHexString(this byte[] value)
        {
            int iCount = value.Length;
            string sHexStr = string.Empty;

            for (int i = 0; i < iCount; ++i)
                sHexStr += value[i].ToString("X").PadLeft(2, '0');

            return sHexStr;
        }
       
        public static string ComputeHash(this byte[] value)
        {
            SHA1Managed sha1Hasher = new SHA1Managed();

            byte[] hashBytes = sha1Hasher.ComputeHash(value);

            return BitConverter.ToString(hashBytes).Replace("-", "").ToLower();
        }
    }
}
