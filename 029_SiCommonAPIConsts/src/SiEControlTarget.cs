/*
 * Control targets numbered from 0; with no unknown member, a default value reads as
 * eCT_MillDeviceConfiguration.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEControlTarget
  {
    eCT_MillDeviceConfiguration,
    eCT_MillDeviceCalibration,
    eCT_MillDeviceInstrumentsChange,
    eCT_MillDeviceInstrumentsBroken,
    eCT_ApplicationLogo,
    eCT_MillDeviceLockScrew,
    eCT_MillMagazineConfiguration
  }
}
