/*
 * eCTK_Default is -1, so eCTK_MillDevice follows as 0.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEControlTargetKind
  {
    eCTK_Default = -1,
    eCTK_MillDevice
  }
}
