/*
 * Battery states numbered from 0, so eBS_Ignore is the default value.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEBatteryStatus
  {
    eBS_Ignore,
    eBS_NoBattery,
    eBS_FullyCharged,
    eBS_Discharging,
    eBS_Warning,
    eBS_Critical
  }
}
