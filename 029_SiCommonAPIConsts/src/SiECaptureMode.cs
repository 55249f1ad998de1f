/*
 * Capture modes numbered from 0, so an unset value reads as eSOAM_Unknown.
 */
namespace SiCommonAPI.Consts
{
  public enum SiECaptureMode
  {
    eSOAM_Unknown,
    eSOAM_AutoTemplate,
    eSOAM_AutoReduced,
    eSOAM_ManualScan,
    eSOAM_ManualAuto
  }
}
