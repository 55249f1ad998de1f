/*
 * Load permission results where eCLP_Ignore is -1 and eCLP_Allowed is 0, with later members
 * numbered up to eCLP_Denied_Fona at 10.
 */
namespace SiCommonAPI.Consts
{
  public enum SiECaseLoadPermission
  {
    eCLP_Ignore = -1,
    eCLP_Allowed,
    eCLP_Denied_PAYG,
    eCLP_Denied_ACDI,
    eCLP_Denied_Portal,
    eCLP_Denied_InLab,
    eCLP_Denied_Cerec,
    eCLP_Denied_Connect,
    eCLP_Denied_Unknown,
    /// <summary>
    /// This allowed value is 8 and sits among the denied ones.
    /// </summary>
    eCLP_Allowed_Connect,
    eCLP_Denied_CerecPremium,
    eCLP_Denied_Fona
  }
}
