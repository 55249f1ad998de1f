/*
 * Control kinds numbered from 0, with eCT_Ignore at 0.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEControlType
  {
    eCT_Ignore,
    eCT_Button,
    eCT_RadioButton,
    eCT_CheckBox
  }
}
