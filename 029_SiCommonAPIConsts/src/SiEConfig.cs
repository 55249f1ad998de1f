/*
 * Configuration areas numbered from 0, with eC_ConfigUnknown at 0.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEConfig
  {
    eC_ConfigUnknown,
    eC_Parameters,
    eC_Devices,
    eC_Network,
    eC_Interface,
    eC_Options,
    eC_Plugins,
    eC_Settings
  }
}
