/*
 * Flattens an exception chain into one string. It appends the type, message and stack trace of the
 * outer exception and then of each InnerException in turn, with a blank line after every field.
 */
namespace Dratavo.Extensions
{
    using System;
	
    public static class ExceptionExtensions
    {
        public static string GetExceptionDetails(this Exception ex)
        {
            string result = string.Empty;

            while (ex != null)
            {
                result += "Type: " + ex.GetType().ToString() + System.Environment.NewLine + System.Environment.NewLine + "Message: " + ex.Message + System.Environment.NewLine + System.Environment.NewLine + "Stack Trace: " + ex.StackTrace + System.Environment.NewLine + System.Environment.NewLine;
                ex = ex.InnerException;
            }

            return result;
        }
    }
}
