using System;
using System.Globalization;

namespace Evvovik.PortalClient.Domain.Helper
{
    /// <summary>
    /// Formats values for the models' log lines (ToString): null reads "null", dates are written
    /// culture-independently; Args bundles the arguments of the Log*Format calls. No file held it; written from its callers.
    /// </summary>
    public static class LogHelper
    {
        private const string NullText = "null";

        public static string ToLogString(this string value)
        {
            return value ?? NullText;
        }

        public static string ToLogString(this char value)
        {
            return value == '\0' ? string.Empty : value.ToString();
        }

        public static string ToLogString(this int? value)
        {
            return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : NullText;
        }

        public static string ToLogString(this DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary>The arguments of a Log*Format call, as the array the format methods take.</summary>
        public static object[] Args(params object[] args)
        {
            return args ?? new object[0];
        }

        public static string ToLogString(this DateTime? value)
        {
            return value.HasValue ? value.Value.ToLogString() : NullText;
        }
    }
}
