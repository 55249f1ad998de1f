using System;
using System.Collections.Generic;

namespace Evvovik.Framework.Plugin.Data
{
    /// <summary>
    /// Log Message
    /// </summary>
    class LogDto : IComparer<LogDto>
    {
        /// <summary>
        /// Type of the log dto:
        /// 0 trace, 1 debug, 2 info, 3 warn, 4 error, 5 fatal
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Free text. Compare turns it into a DateTime with DateTime.Parse under the current
        /// culture.
        /// </summary>
        public string Date { get; set; }

        public string System { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Compares the same class
        /// </summary>
        /// <param name="date1"></param>
        /// <param name="date2"></param>
        /// <returns></returns>
        public int Compare(LogDto date1, LogDto date2)
        {
            // Null entries sort before non-null ones, and two nulls compare equal.
            if (date1 == null)
            {
                if (date2 == null)
                {
                    return 0;
                }

                return -1;
            }

            if (date2 == null)
            {
                return 1;
            }
            // A Date that is null or cannot be parsed is logged, and the pair is treated as equal.
            try
            {
                var temp1 = DateTime.Parse(date1.Date);
                var temp2 = DateTime.Parse(date2.Date);

                return temp1.CompareTo(temp2);
            }
            catch (Exception e)
            {
                WebApiHelper.Logger.Fatal(e);
            }

            return 0;
        }

        /// <summary>
        /// Makes the log line to a log type
        /// http://wiki.apache.org/logging-log4j/Log4jXmlFormat
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public int GetTypeForLog(string p)
        {
            // Stays -1 when no level name is found. The match is case-sensitive, and a null p
            // throws.
            var result = -1;

            // The first match wins in the order TRACE to FATAL, so a line containing both "INFO"
            // and "ERROR" gives 2.
            if (p.Contains("TRACE"))
            {
                result = 0;
            }
            else if (p.Contains("DEBUG"))
            {
                result = 1;
            }
            else if (p.Contains("INFO"))
            {
                result = 2;
            }
            else if (p.Contains("WARN"))
            {
                result = 3;
            }
            else if (p.Contains("ERROR"))
            {
                result = 4;
            }
            else if (p.Contains("FATAL"))
            {
                result = 5;
            }

            return result;
        }
    }
}
