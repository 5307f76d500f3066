namespace Dratavo.Extensions
{
    using System;
    using System.Net;
	
    public static class IPAddressExtensions
    {
        public static Int64 ToInt64(this IPAddress value)
        {
            byte[] bytes = value.GetAddressBytes();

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
