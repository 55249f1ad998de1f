/*
 * Models the JSON object a client sends, with each JsonProperty attribute fixing the key used when
 * reading and writing, so C# names like BlockDbVersion map to BlockDBVersion.
 */
using System;

using Newtonsoft.Json;
#pragma warning restore 1591

namespace Evvovik.ConnectCenter.AutoUpdate.InterfacesNova
{
#pragma warning restore 1591
  /// <summary>
  /// Sent along by the client
  /// </summary>
  public class ConnectCenterJsonPayload
  {
    [JsonProperty(PropertyName = "IsJapanFlagActive")]
    public Boolean IsJapanFlagActive { get; set; }

    /// <summary>
    /// Still deserialized when present, since Obsolete only raises compile-time warnings for code
    /// that uses the property.
    /// </summary>
    [JsonProperty(PropertyName = "RegionLCID")]
    [Obsolete("This attribute was sent by certain NOVA versions but has been superseded by RegionIsoThreeLettersName.")]
    public string RegionLcid { get; set; }

    [JsonProperty(PropertyName = "RegionISOThreeLettersName")]
    public string RegionIsoThreeLettersName { get; set; }

    [JsonProperty(PropertyName = "BlockDBVersion")]
    public string BlockDbVersion { get; set; }

    [JsonProperty(PropertyName = "ProcessDBVersion")]
    public string ProcessDbVersion { get; set; }
  }
}
