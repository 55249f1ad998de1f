/*
 * eDMIM_Unknown is -1, so eDMIM_AddNew is 0 and eDMIM_EditExisting is 1.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEDMUMagazineInputMode
  {
    eDMIM_Unknown = -1, // 0xFFFFFFFF
    eDMIM_AddNew,
    eDMIM_EditExisting
  }
}
