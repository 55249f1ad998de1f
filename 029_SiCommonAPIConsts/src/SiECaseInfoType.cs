/*
 * Case info kinds numbered from 0, so the default value is eCIT_Unknown.
 */
namespace SiCommonAPI.Consts
{
  public enum SiECaseInfoType
  {
    eCIT_Unknown,
    eCIT_Case,
    eCIT_Video,
    eCIT_Picture,
    eCIT_MissingLicense
  }
}
