/*
 * Checks user-supplied form fields and returns only true or false. Each check pairs a length bound
 * with a regex, a fixed set of values or a framework parser. Birth date, gender, last name, region
 * and city accept an empty value, while the other checks reject it.
 */
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace Dratavo
{
    public class InputValidation
    {
        private static readonly Regex ValidEmail = new Regex("^[a-zA-Z0-9\\.\\-_]+@([a-zA-Z0-9\\.\\-_]+\\.)+[a-zA-Z]{2,4}$");
        private static readonly Regex ValidAlphaNumUnderscore = new Regex("^[a-zA-Z0-9_]+$");
        private static readonly Regex ValidNumber = new Regex("^-?[0-9]+$");
        private static readonly Regex ValidHost = new Regex("^([a-zA-Z0-9_\\-]+\\.)+[a-zA-Z]{2,3}$");
        private static readonly Regex ValidUrl = new Regex("^http://([a-zA-Z0-9_\\-]+\\.)+[a-zA-Z]{2,3}(/[a-zA-Z0-9_\\-\\.]+)*/?$");
        private static readonly Regex ValidIp = new Regex("^([0-9]{1,3}\\.){3}[0-9]{1,3}$");
        /// <summary>
        /// Only uppercase letters and digits match, so a lowercase session string fails.
        /// </summary>
        private static readonly Regex ValidSession = new Regex("^[0-9A-Z]+$");
        private static readonly Regex ValidDate = new Regex("^[0-9]{4}-[0-9]{2}-[0-9]{2}$");

        public static bool IsValidBirthDate(string date)
        {
            // An empty date is accepted. Otherwise only the YYYY-MM-DD shape is checked, so
            // "9999-99-99" passes.
            if (date.Length == 0) return true;
            if (date.Length != 10) return false;

            return ValidDate.IsMatch(date);
        }

        public static bool IsValidPassword(string password)
        {
            if (string.IsNullOrEmpty(password)) { return false; }
            // Length must be 6 to 32 inclusive, and the characters themselves are not checked.
            if ((password.Length < 6) || (password.Length > 32)) { return false;  }

            return true;
        }

        public static bool IsValidSession(string session)
        {
            // The session must be exactly 16 characters, all of them from 0-9 and A-Z.
            if (session.Length != 16) return false;

            return ValidSession.IsMatch(session);
        }

        public static bool IsValidGender(string gender)
        {
            // Only "", "1" and "2" are accepted, and null returns false because none of the
            // comparisons match.
            if (gender == "" || gender == "1" || gender == "2") return true;

            return false;
        }

        public static bool IsValidIp(string ip)
        {
            if ((ip.Length < 7) || (ip.Length > 15)) return false;

            try
            {
                IPAddress.Parse(ip);
                return true;
            }
            catch { return false; }
        }

        public static bool IsValidSiteName(string name)
        {
            if (name.Length < 2 || name.Length > 16) return false;

            return true;
        }

        public static bool IsValidLastName(string lastname)
        {
            // Note: lastname can be empty
            if (string.IsNullOrEmpty(lastname)) return true;

            // A non-empty last name follows the first-name rule, so "X" fails and "Li" passes.
            return IsValidFirstName(lastname);
        }

        public static bool IsValidFirstName(string firstname)
        {
            // Only the length, 2 to 32, is checked, so any characters are allowed.
            if (firstname.Length < 2 || firstname.Length > 32) return false;

            return true;
        }
        
        public static bool IsValidRegionCode(string region)
        {
            if (string.IsNullOrEmpty(region)) return true;

            // A non-empty region follows the country-code rule of two letters, digits or
            // underscores.
            return IsValidCountryCode(region);
        }

        public static bool IsValidCity(string city)
        {
            // Note: city can be empty
            if (string.IsNullOrEmpty(city)) return true;
            if (city.Length < 2 || city.Length > 32) return false;
            return true;
        }

        public static bool IsValidCountryCode(string country)
        {
            if (country.Length != 2) return false;

            // The character class also admits lowercase letters, digits and '_', so "us" and "u_"
            // pass as well as "US".
            return ValidAlphaNumUnderscore.IsMatch(country);
        }

        public static bool IsValidUserName(string name)
        {
            // User names need 2 to 32 characters, all from letters, digits and underscore.
            if (name.Length < 2 || name.Length > 32) return false;

            return ValidAlphaNumUnderscore.IsMatch(name);
        }

        public static bool IsValidNumber(string num)
        {
            // The 11-character cap fits "-2147483648" with its sign. The value itself is never
            // range-checked, so "99999999999" also passes.
            if (num.Length < 1 || num.Length > 11) return false;

            return ValidNumber.IsMatch(num);
        }

        public static bool IsValidEmail(string email)
        {
            // There are three gates in order: a length of 5 to 64, the regex, and then MailAddress
            // construction, whose exception maps to false.
            if ((email.Length < 5) || (email.Length > 64))
            {
                return false;
            } // if
            else if (ValidEmail.IsMatch(email) == false)
            {
                return false;
            } // if
            else
            {
                try
                {
                    MailAddress addr = new MailAddress(email);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public static bool IsValidUrl(string url)
        {
            if (url.Length < 11) return false;

            return ValidUrl.IsMatch(url);
        }

        public static bool IsValidIconUrl(string url)
        {
            // Icon URLs add a 32-character cap on top of IsValidUrl, so only lengths 11 to 32 can
            // pass.
            if (url.Length > 32) return false;

            return InputValidation.IsValidUrl(url);
        }

        public static bool IsValidReferrerHost(string host)
        {
            if (host.Length < 4 || host.Length > 32) return false;

            return ValidHost.IsMatch(host);
        }

        public static bool IsValidUpdateUrl(string url)
        {
            // Update URLs are capped at 64 characters but skip IsValidUrl's 11-character minimum,
            // so the regex alone rejects shorter input.
            if (url.Length > 64) return false;

            return ValidUrl.IsMatch(url);
        }

        public static bool IsValidHost(string host)
        {
            // This is the same rule as IsValidReferrerHost: 4 to 32 characters matching ValidHost,
            // the shortest being something like "a.bc".
            if (host.Length < 4 || host.Length > 32) return false;

            return ValidHost.IsMatch(host);
        }
    }
}
