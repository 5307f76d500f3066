namespace Dratavo.Extensions
{
    using System;
    using System.Net;
	
    public static class IPAddressExtensions
    {
        public static Int64 ToInt64(this IPAddress value)
        {
            byte[] bytes = value.GetAddressBytes();
            // IPv4 yields four bytes; IPv6 yields sixteen, more than eight fit, so it throws.
            if (bytes.Length > 8)
                throw new ArgumentException("An IPv6 address does not fit in 64 bits.", "value");

            Int64 result = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                result <<= 8;
                result += bytes[i];
            }

            return result;
        }
    }
}
