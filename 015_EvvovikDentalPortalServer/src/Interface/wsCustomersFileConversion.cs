/*
 * Describes one customer file conversion for display: its outcome, start, duration and download
 * count, the file and order number, and the lab, practice and users involved.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsCustomersFileConversion
{
[DataMember]
public string ConversionSuccess { get; set; }

/// <summary>
/// ConversionStart and Duration are nullable, so either can be sent as null.
/// </summary>
[DataMember]
public DateTime? ConversionStart { get; set; }

[DataMember]
public int? Duration { get; set; }

/// <summary>
/// DownloadCounter and OrderNumber are not nullable and read 0 when unset.
/// </summary>
[DataMember]
public int DownloadCounter { get; set; }

[DataMember]
public string FileName { get; set; }

[DataMember]
public long OrderNumber { get; set; }

/// <summary>
/// LabUid and DentistUid carry ids, while Laboratory and Practice carry the display names.
/// </summary>
[DataMember]
public Guid LabUid { get; set; }

[DataMember]
public Guid DentistUid { get; set; }

[DataMember]
public string Laboratory { get; set; }

[DataMember]
public string Practice { get; set; }

[DataMember]
public string CreatingUser { get; set; }

[DataMember]
public string RequestingUser { get; set; }
}
}
