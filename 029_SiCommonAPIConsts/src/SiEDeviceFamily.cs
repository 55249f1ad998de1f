/*
 * eDF_Ignore is -1, then eDF_MillDevices is 0 through eDF_PrinterDevices at 4.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEDeviceFamily
  {
    eDF_Ignore = -1,
    eDF_MillDevices,
    eDF_AquireDevices,
    eDF_FurnaceDevices,
    eDF_InstrumentsMagazine,
    eDF_PrinterDevices
  }
}
