/*
 * Retention periods as codes 0 to 5; the values do not hold durations.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEDeleteFileTimePeriod
  {
    eDFTP_Ignore,
    eDFTP_OneWeek,
    eDFTP_OneMonth,
    eDFTP_ThreeMonths,
    eDFTP_SixMonths,
    eDFTP_OneYear
  }
}
