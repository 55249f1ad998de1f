/*
 * Guide or export targets numbered from 0, with eCGT_Ignore at 0.
 */
namespace SiCommonAPI.Consts
{
  public enum SiECerecGuideType
  {
    eCGT_Ignore,
    eCGT_CerecGuide,
    eCGT_CerecMCXL,
    eCGT_inLabDMU,
    eCGT_SLAExport,
    eCGT_CerecMCX
  }
}
