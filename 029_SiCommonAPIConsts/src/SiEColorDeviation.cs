/*
 * Signed direction of -1, 0 or +1, with -2 reserved for ignore.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEColorDeviation
  {
    eCD_Ignore = -2, // 0xFFFFFFFE
    eCD_Decrease = -1, // 0xFFFFFFFF
    eCD_NoDeviation = 0,
    eCD_Increase = 1
  }
}
