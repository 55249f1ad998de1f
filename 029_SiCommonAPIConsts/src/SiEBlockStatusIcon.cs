/*
 * Explicit values -1, 2 and 6, matching eDSI_Warning and eDSI_Default in SiEDeviceStatusIcon.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEBlockStatusIcon
  {
    eBSI_Ignore = -1,
    eBSI_Warning = 2,
    eBSI_Default = 6
  }
}
