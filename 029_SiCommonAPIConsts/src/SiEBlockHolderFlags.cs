/*
 * Flags on separate bits (1, 2, 4), so they OR together, e.g. 1|4 is 5.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEBlockHolderFlags
  {
    eBHF_ShowWaterTankHint = 1,
    eBHF_ShowSpindleMaintenanceWarning = 2,
    eBHF_ShowSpindleMaintenanceError = 4
  }
}
