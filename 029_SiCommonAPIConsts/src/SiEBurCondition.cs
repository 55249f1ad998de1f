/*
 * Bur conditions where eBC_ConditionUnknown is -1, so the rest count up from 0: eBC_ConditionOK is
 * 0 and eBC_ConditionRemoved is 8.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEBurCondition
  {
    eBC_ConditionUnknown = -1, // 0xFFFFFFFF
    eBC_ConditionOK,
    eBC_ConditionBlunt,
    eBC_ConditionBroken,
    eBC_ConditionWrongTypeDetected,
    eBC_ConditionDamaged,
    eBC_ConditionSlipping,
    eBC_ConditionNew,
    eBC_ConditionReplaced,
    eBC_ConditionRemoved
  }
}
