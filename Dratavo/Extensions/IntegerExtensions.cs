/*
 * Splits an int into thousands and remainder: 12345 gives "12/345", and 999 gives "0/999".
 */
namespace Dratavo.Extensions
{
    public static class IntegerExtensions
    {
        public static string ToModPath(this int value)
        {
            return value/1000 + "/" + value % 1000;
        }
    }
}
