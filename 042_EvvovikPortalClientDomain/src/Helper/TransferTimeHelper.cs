/*
 * Estimates the remaining time of a transfer by straight-line extrapolation from the elapsed time
 * and the percentage done, and formats it with localized short minute and second units from the
 * resource manager.
 */
using System;

namespace Evvovik.PortalClient.Domain.Helper
{
    public static class TransferTimeHelper
    {
        /// <summary>
        /// Calculates the remaining time
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="transferStart"></param>
        /// <returns></returns>
        public static string CalculateRemainingTime(int progress, DateTime transferStart)
        {
            var remainingTimeText = string.Empty;

            // A progress of 0 or less returns an empty string, which also keeps the division below
            // from dividing by zero.
            if (progress > 0)
            {
                TimeSpan elapsedTime = DateTime.Now.Subtract(transferStart);
                // Example: 30 seconds elapsed at 25 percent gives 1.2 seconds per percent; 75
                // percent left then gives 90 seconds, shown as 1 minute and 30 seconds.
                var forOnePercent = new TimeSpan(elapsedTime.Ticks / progress);
                var progressLeft = 100 - progress;

                if (progressLeft < 100)
                {
                    var remainingTimeSpan = new TimeSpan(forOnePercent.Ticks * progressLeft);

                    // The total minutes and the Seconds component are used, so any whole hours in the
                    // remaining time are counted in the minutes shown.
                    if ((int)remainingTimeSpan.TotalMinutes > 0)
                    {
                        remainingTimeText = $"{getRemainingMinutesString((int)remainingTimeSpan.TotalMinutes)} {getRemainingSecondsString(remainingTimeSpan.Seconds)}";
                    }
                    else
                    {
                        var remainingSeconds = remainingTimeSpan.Seconds;
                        // Under one minute the shown value is raised to at least 1 second, so the
                        // text never reads 0 seconds; for example, 0.4 seconds left shows 1.
                        if (remainingSeconds < 1)
                        {
                            remainingSeconds = 1;
                        }

                        remainingTimeText = getRemainingSecondsString(remainingSeconds);
                    }
                }
                else
                {
                    remainingTimeText = getRemainingSecondsString(1);
                }
            }

            return remainingTimeText;
        }

        /// <summary>
        /// Both formatters put the number first, then a space and the localized short unit.
        /// </summary>
        private static string getRemainingMinutesString(int minutes)
        {
            // TRANSLATION >>> Minutes after Minutesvalue
            return $"{minutes} {PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.minute_short)}";
        }

        private static string getRemainingSecondsString(int seconds)
        {
            // TRANSLATION >>> Seconds after Secondsvalue 
            return $"{seconds} {PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.second_short)}";
        }
    }
}
