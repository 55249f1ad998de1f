/*
 * Countdown actions numbered from 0, with eCA_Ignore as the zero value.
 */
namespace SiCommonAPI.Consts
{
  public enum SiECountdownAction
  {
    eCA_Ignore,
    eCA_Show,
    eCA_Start,
    eCA_Restart,
    eCA_Stop
  }
}
