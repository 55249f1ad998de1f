/*
 * Option identifiers numbered from 0 by their position, running from eCO_ShowSettings at 0 to
 * eCO_InitialSpruePosition at 30. No member marks unknown, so a default value reads as
 * eCO_ShowSettings. Because the numbers come from order, inserting a member in the middle shifts
 * every later value.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEConfigOptions
  {
    eCO_ShowSettings,
    eCO_OdontogramUSA,
    eCO_OpenConnectPortal,
    eCO_ShowParameterBeforeRestorationCalculation,
    eCO_WarningMessages,
    eCO_SidexisDatabase,
    eCO_RestorationCalculation,
    eCO_ToolAid,
    eCO_Language,
    eCO_AutoPrintLegend,
    eCO_ShowLegendAfterMill,
    eCO_AutoGenerateStackName,
    eCO_AutoAddToStack,
    eCO_AutoPosition,
    eCO_VirtualArticulator,
    eCO_SmileDesign,
    eCO_VirtualSeating,
    eCO_ActivateShaping,
    eCO_ConfigMaterial,
    eCO_SeatPosition,
    eCO_ActivateDMU,
    eCO_DefineGenericMachines,
    eCO_EvvovikServer,
    eCO_ActivateFurnaceUSB,
    eCO_SoftwareImprParticipation,
    eCO_VolumeDataContrast,
    eCO_PatientDatabase,
    eCO_StackArchive,
    eCO_BlockSize,
    eCO_PrepborderComputation,
    eCO_InitialSpruePosition
  }
}
