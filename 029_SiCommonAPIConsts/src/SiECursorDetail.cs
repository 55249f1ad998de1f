/*
 * Measurement detail kinds numbered from 0 in declared order, with eCD_Unknown at 0.
 */
namespace SiCommonAPI.Consts
{
  public enum SiECursorDetail
  {
    eCD_Unknown,
    eCD_Height,
    eCD_FissureHeight,
    eCD_Thickness,
    eCD_ConnectorThickness,
    eCD_CrossSection,
    eCD_Distance,
    eCD_RestorationBoundingBoxWidth,
    eCD_RestorationBoundingBoxLength,
    eCD_RestorationBoundingBoxHeight,
    eCD_RestorationVolume,
    eCD_CavityAnalysis,
    eCD_MaxillaBaseHeight,
    eCD_MaxillaTotalHeight,
    eCD_MandibleBaseHeight,
    eCD_MandibleTotalHeight,
    eCD_TotalHeightModel,
    eCD_BoltonOverallRatio,
    eCD_ResultOv,
    eCD_BoltonAnteriorRatio,
    eCD_MoyersSumOfWidthOfIncisors,
    eCD_MoyersSpaceLeft,
    eCD_MoyersPredictedSize,
    eCD_MoyersPredictedSpace,
    eCD_NanceAvailableSpace,
    eCD_NanceRequiredSpace,
    eCD_NanceDifference,
    eCD_Result,
    eCD_ResultAnt,
    eCD_BushingTitle,
    eCD_BushingName,
    eCD_BushingHeight,
    eCD_BushingDiameter,
    eCD_BushingHoleThickness,
    /// <summary>
    /// Its value, 34, equals the number of members above it, and stays equal only while new members
    /// go above it and values stay implicit.
    /// </summary>
    eCD_Count
  }
}
