/*
 * Camera modes numbered from 0, so an unset value reads as eSOCM_Unknown.
 */
namespace SiCommonAPI.Consts
{
  public enum SiECameraMode
  {
    eSOCM_Unknown,
    eSOCM_Normal,
    eSOCM_HDR
  }
}
