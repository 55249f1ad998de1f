/*
 * Payload with one settable flag recording whether the application started as a Nova plugin.
 */
#pragma warning restore 1591

namespace Evvovik.ConnectCenter.AutoUpdate.InterfacesNova
{
#pragma warning restore 1591
  ///<summary>The AutoUpdateNotificationApplicationStartPayload class</summary>
  public class AutoUpdateNotificationApplicationStartPayload
  {
    public bool StartedAsNovaPlugin { get; set; }
  }
}
