/*
 * Service actions numbered from 0, from eCS_Unknown at 0 to eCS_OpenChuck at 6.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEConfigService
  {
    eCS_Unknown,
    eCS_SpindleMaintenance,
    eCS_CleaningPosition,
    eCS_Waterpump,
    eCS_ExtractionUnit,
    eCS_CleaningProcess,
    eCS_OpenChuck
  }
}
