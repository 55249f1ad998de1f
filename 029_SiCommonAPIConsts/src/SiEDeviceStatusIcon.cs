/*
 * eDSI_Ignore is -1, then eDSI_Undefined is 0 through eDSI_Busy at 7.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEDeviceStatusIcon
  {
    eDSI_Ignore = -1,
    eDSI_Undefined,
    eDSI_OK,
    eDSI_Warning,
    eDSI_Error,
    eDSI_Workindicator,
    eDSI_Downloading,
    eDSI_Default,
    eDSI_Busy
  }
}
