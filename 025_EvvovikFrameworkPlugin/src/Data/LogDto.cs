/*
 * Holds one log entry and doubles as a comparer that orders entries by their Date text; it also
 * maps a log line's level keyword to a number.
 */
namespace Evvovik.Framework.Plugin.Data
{
    using System.Collections.Generic;

    public class LogDto : IComparer<LogDto>
    {
        public int Type { get; set; }

        public string Date { get; set; }

        public string System { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Null entries sort before non-null ones, and two nulls are equal. Otherwise both Date
        /// strings go through DateTime.Parse under the current culture; if either fails to parse,
        /// the error is logged and the pair counts as equal.
        /// </summary>
        public int Compare(LogDto date1, LogDto date2)
        {
            if (date1 == null)
            {
                if (date2 == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (date2 == null)
                {
                    return 1;
                }
            }

            try
            {
                var time1 = global::System.DateTime.Parse(date1.Date);
                var time2 = global::System.DateTime.Parse(date2.Date);
                return time1.CompareTo(time2);
            }
            catch (global::System.Exception exception)
            {
                WebApiHelper.Logger.Fatal(exception);
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 to 5 for TRACE, DEBUG, INFO, WARN, ERROR and FATAL, or -1 when none occurs.
        /// The test is a case-sensitive substring check taken in that order, so "INFO ... ERROR"
        /// yields 2.
        /// </summary>
        public int GetTypeForLog(string p)
        {
            var type = -1;
            if (p.Contains("TRACE"))
            {
                type = 0;
            }
            else if (p.Contains("DEBUG"))
            {
                type = 1;
            }
            else if (p.Contains("INFO"))
            {
                type = 2;
            }
            else if (p.Contains("WARN"))
            {
                type = 3;
            }
            else if (p.Contains("ERROR"))
            {
                type = 4;
            }
            else if (p.Contains("FATAL"))
            {
                type = 5;
            }

            return type;
        }
    }
}
