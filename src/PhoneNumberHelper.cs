/*
 * String extensions that normalize phone numbers: FixedPhoneNumberChars strips formatting
 * characters and AddYemenKeyIfNeeded prefixes 967 to numbers matching the without-key pattern;
 * FixedYemeniPhoneNumber runs both in that order.
 */
using System.Text.RegularExpressions;

namespace EvreVex.Vcp.Sms
{
    public static class PhoneNumberHelper
    {
        public const string AnyPhoneNumberPattern = ".*";
        public const string YemeniPhoneNumberFullPattern = @"^(967)?7(0|1|3|7|8)\d{7}$";
        public const string YemeniPhoneNumberWithKeyPattern = @"^9677(0|1|3|7|8)\d{7}$";
        public const string YemeniPhoneNumberWithoutKeyPattern = @"^7(0|1|3|7|8)\d{7}$";
        public static string FixedYemeniPhoneNumber(this string phone)
        {           
            // For example, "0771234567" loses its leading 0 to become "771234567", which matches
            // the without-key pattern, so the result is "967771234567".
            return phone.FixedPhoneNumberChars().AddYemenKeyIfNeeded();
        }
        public static string AddYemenKeyIfNeeded(this string phone)
        {
            if (Regex.IsMatch(phone, YemeniPhoneNumberWithoutKeyPattern))
            {
                return "967" + phone;
            }
            return phone;
        }
        public static string FixedPhoneNumberChars(this string phone)
        {
            // TrimStart removes every leading + and 0, so "+00967..." becomes "967..."; hyphens
            // and dots are kept only when the value contains @.
            phone = phone.Trim().TrimStart('+', '0').Replace(" ", "").Replace("(", "").Replace(")", "");
            if (!phone.Contains("@"))
            {
                phone = phone.Replace("-", "").Replace(".", "");
            }
            return phone;
        }
    }
}
