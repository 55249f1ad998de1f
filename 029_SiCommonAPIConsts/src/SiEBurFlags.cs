/*
 * Two flags on separate bits, so both set together give 3.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEBurFlags
  {
    eBF_MiscMaterialUsed = 1,
    eBF_WetUsed = 2
  }
}
