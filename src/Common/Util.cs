using System;
using System.Globalization;

namespace Common
{
    /// <summary>
    /// Small helpers shared by the managers and reports.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Removes line breaks from text that came from a user, so it cannot forge log lines.
        /// </summary>
        public static string FilterUserInputForLogging(string input)
        {
            if (input == null)
            {
                return null;
            }

            return input.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }

        /// <summary>
        /// Date and time in the user's preferred clock (12 or 24 hours).
        /// </summary>
        public static string GetPreferredDateTime(DateTime dateTime, PreferenceValue timeFormat)
        {
            string format = timeFormat == PreferenceValue.TwentyFourHour ? "M/d/yyyy HH:mm" : "M/d/yyyy h:mm tt";
            return dateTime.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
