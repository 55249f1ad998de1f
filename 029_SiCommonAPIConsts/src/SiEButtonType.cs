/*
 * Button kinds numbered from 0 in declared order, with eBT_Save at 6.
 */
namespace SiCommonAPI.Consts
{
  public enum SiEButtonType
  {
    eBT_Ok,
    eBT_Cancel,
    eBT_Apply,
    eBT_Next,
    eBT_Previous,
    eBT_Custom,
    eBT_Save
  }
}
