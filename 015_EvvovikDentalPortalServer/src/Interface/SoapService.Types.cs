/*
 * Declares two lab records for the SOAP interface: wsLabComplete, the full record carried by
 * wsGetLabCompleteResult, and the smaller wsLabForCreate. wsLabForCreate uses wsAddressForCreate
 * addresses and has no market, customer state, offering, service or lab profile members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface {
  /// <summary>
  /// Every member is a [DataMember] without an explicit Name, so renaming a property changes the
  /// element a client sees.
  /// </summary>
  [DataContract]
  public class wsLabComplete {
    [DataMember]
    public Guid Uid { get; set; }

    [DataMember]
    public string CompanyName { get; set; }

    [DataMember]
    public wsAddress BillingAddress { get; set; }

    [DataMember]
    public wsAddress ShippingAddress { get; set; }

    [DataMember]
    public string PhoneNumber { get; set; }

    [DataMember]
    public string FaxNumber { get; set; }

    [DataMember]
    public string EmailAddress { get; set; }

    [DataMember]
    public string Website { get; set; }

    [DataMember]
    public string Language { get; set; }

    [DataMember]
    public string LanguageCode { get; set; }

    [DataMember]
    public wsMarket Market { get; set; }

    [DataMember]
    public wsCustomerState CustomerState { get; set; }

    [DataMember]
    public List<wsOffering> Offerings { get; set; }

    [DataMember]
    public List<wsService> Services { get; set; }

    [DataMember]
    public string TimezoneId { get; set; }

    /// <summary>
    /// Nullable, so an absent order count stays distinguishable from a count of zero.
    /// </summary>
    [DataMember]
    public int? OrderCount { get; set; }

    [DataMember]
    public wsListrange Listrange { get; set; }

    [DataMember]
    public bool DownloadCaseFileSpeculative { get; set; }

    /// <summary>
    /// The credential strings are plain data members on both types, so they are serialized with
    /// every instance.
    /// </summary>
    [DataMember]
    public string InfiniDentUsername { get; set; }

    [DataMember]
    public string InfiniDentPassword { get; set; }

    [DataMember]
    public double Distance { get; set; }

    [DataMember]
    public int TesterGroup { get; set; }

    [DataMember]
    public List<wsLabProfileMaterialClass> MaterialClasses { get; set; }

    [DataMember]
    public List<wsLabProfileRestorationType> RestorationTypes { get; set; }

    [DataMember]
    public List<wsLabProfileShade> Shades { get; set; }

    [DataMember]
    public Guid ExternalUid { get; set; }

    [DataMember]
    public WsExternalPartner ExternalPartner { get; set; }
  }

  [DataContract]
  public class wsLabForCreate {
    [DataMember]
    public Guid Uid { get; set; }

    [DataMember]
    public string CompanyName { get; set; }

    [DataMember]
    public wsAddressForCreate BillingAddress { get; set; }

    [DataMember]
    public wsAddressForCreate ShippingAddress { get; set; }

    [DataMember]
    public string PhoneNumber { get; set; }

    [DataMember]
    public string FaxNumber { get; set; }

    [DataMember]
    public string EmailAddress { get; set; }

    [DataMember]
    public string Website { get; set; }

    [DataMember]
    public string LanguageCode { get; set; }

    [DataMember]
    public string TimezoneId { get; set; }

    [DataMember]
    public string InfiniDentUsername { get; set; }

    [DataMember]
    public string InfiniDentPassword { get; set; }

    /// <summary>
    /// This member is DownloadCaseFilesSpeculative, while wsLabComplete has
    /// DownloadCaseFileSpeculative. Because member names are the wire names, code copying between
    /// the two types has to map this pair explicitly.
    /// </summary>
    [DataMember]
    public bool DownloadCaseFilesSpeculative { get; set; }

    [DataMember]
    public int TesterGroup { get; set; }
  }
}
