using System;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
  /// <summary>
  /// Container class holding a lab icon and the according lab id.
  /// </summary>
  public class GetLabIconResult
  {
    /// <summary>
    /// Gets or sets the result code.
    /// </summary>
    /// <value>The result code of the GetLabIcon call.</value>
    public GetLabIconResultCode Status { get; set; }

    /// <summary>
    /// Gets or sets the lab id.
    /// </summary>
    /// <value>Lab id of the lab which was queried.</value>
    public Guid LabId { get; set; }

    /// <summary>
    /// Gets or sets the icon.
    /// </summary>
    /// <value>The lab icon.</value>
    public byte[] Icon { get; set; }

    /// <summary>
    /// Gets or sets the session id.
    /// </summary>
    /// <value>The session id.</value>
    public Guid SessionId { get; set; }

    /// <summary>
    /// Represents this instance as <see cref="T:System.String"/>.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // Icon is left out, so the text stays short whatever the image size and never contains its
      // bytes.
      return string.Format("Status = {0} | LabId = {1} | SessionId = {2} | ", Status, LabId, SessionId);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GetLabIconResult"/> class.
    /// </summary>
    public GetLabIconResult()
    {
      // Starts as Unknown with empty lab and session ids, which ToString shows until they are set.
      // Icon stays null until assigned.
      Status = GetLabIconResultCode.Unknown;
      LabId = Guid.Empty;
      SessionId = Guid.Empty;
    }
  }
}
