/*
 * Countdown targets where eCT_Default is 0 and eCT_Acq3DScene is 1.
 */
namespace SiCommonAPI.Consts
{
  public enum SiECountdownTarget
  {
    eCT_Default,
    eCT_Acq3DScene
  }
}
