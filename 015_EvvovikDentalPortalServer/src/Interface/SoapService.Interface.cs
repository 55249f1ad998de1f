/*
 * Declares the response objects of the SOAP service, one class per operation, each marked
 * [DataContract] and implementing IResult. Every class except wsAcceptLabLockResult takes the
 * session id in its constructor. Code that builds a result therefore fixes the session at
 * creation, then fills Status and any payload. Only [DataMember] properties travel over the wire,
 * so OperationSuccessful is never sent, and neither is SessionId on wsAcceptLabLockResult. The
 * data contract serializer does not run these constructors when it reads a message, so on the
 * receiving side SessionId comes from the message itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface {
  /// <summary>
  /// Members carry no Name or Order, so the wire element names are the property names and the
  /// serializer writes them in alphabetical order. Renaming a property changes the contract, while
  /// reordering the declarations does not.
  /// </summary>
  [DataContract]
  public class wsGetFlatterDentistListResult : IResult {
    public wsGetFlatterDentistListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public GetDentistListResultCode Status { get; set; }

    /// <summary>
    /// No constructor allocates the list, so it stays null until assigned, and a null list is
    /// written as a nil element rather than an empty one.
    /// </summary>
    [DataMember]
    public List<wsFlatterDentist> DentistList { get; set; }

    [DataMember]
    public Guid SessionId { get; set; }

    /// <summary>
    /// TotalCount is set independently of DentistList; nothing in this class ties it to
    /// DentistList.Count, so it can differ from the number of entries actually sent.
    /// </summary>
    [DataMember]
    public int TotalCount { get; set; }

    /// <summary>
    /// Without [DataMember] this flag exists only in-process for code working through IResult; a
    /// SOAP client receives just Status.
    /// </summary>
    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetFlatterLabListResult : IResult {

    public wsGetFlatterLabListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public GetLabListResultCode Status { get; set; }

    [DataMember]
    public List<wsFlatterLab> LabList { get; set; }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public int TotalCount { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsUpdateAccountResult : IResult {
    public wsUpdateAccountResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public UpdateAccountResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetDentistCompleteResult : IResult {
    public wsGetDentistCompleteResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public GetDentistResultCode Status { get; set; }

    [DataMember]
    public wsDentistComplete Dentist { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetCustomerCompleteResult : IResult {
    public wsGetCustomerCompleteResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public GetCustomerResultCode Status { get; set; }

    [DataMember]
    public wsCustomerComplete Customer { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetLabCompleteResult : IResult {
    public wsGetLabCompleteResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public GetLabResultCode Status { get; set; }

    [DataMember]
    public wsLabComplete Lab { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetCountryListResult : IResult {
    public wsGetCountryListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    /// <summary>
    /// Country, region, language, market, offering and service results all share
    /// GetValueListResultCode, so one set of status values covers every lookup list.
    /// </summary>
    [DataMember]
    public GetValueListResultCode Status { get; set; }

    [DataMember]
    public List<wsCountry> CountryList { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetRegionListResult : IResult {
    public wsGetRegionListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public GetValueListResultCode Status { get; set; }

    [DataMember]
    public List<wsRegion> RegionList { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetLanguageListResult : IResult {
    public wsGetLanguageListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public GetValueListResultCode Status { get; set; }

    [DataMember]
    public List<wsLanguage> LanguageList { get; set; }

    public bool OperationSuccessful { get; set; }

  }

  [DataContract]
  public class wsGetMarketListResult : IResult {
    public wsGetMarketListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public GetValueListResultCode Status { get; set; }

    [DataMember]
    public List<wsMarket> MarketList { get; set; }

    /// <summary>
    /// Of the results using GetValueListResultCode, only the market result carries a TotalCount
    /// next to its list.
    /// </summary>
    [DataMember]
    public int TotalCount { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetAllOfferingsResult : IResult {
    public wsGetAllOfferingsResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public GetValueListResultCode Status { get; set; }

    [DataMember]
    public List<wsOffering> Offerings { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetAllServicesResult : IResult {
    public wsGetAllServicesResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public GetValueListResultCode Status { get; set; }

    [DataMember]
    public List<wsService> Services { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsAddFavoriteLabsResult : IResult {
    public wsAddFavoriteLabsResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public AddFavoriteLabsResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsCheckCredentialsForContractorResult : IResult {
    public wsCheckCredentialsForContractorResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public CheckCredentialsForContractorResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsRemoveFavoriteLabsResult : IResult {
    public wsRemoveFavoriteLabsResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public RemoveFavoriteLabsResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsAssignOfferingsResult : IResult {
    public wsAssignOfferingsResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public AssignOfferingsResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsAssignServicesResult : IResult {
    public wsAssignServicesResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public AssignServicesResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsIsCustomerUniqueResult : IResult {
    public wsIsCustomerUniqueResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public IsUniqueResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsRegionBelongsToCountryResult : IResult {
    public wsRegionBelongsToCountryResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public RegionBelongsToCountryResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetLabLockEntriesResult : IResult {
    public wsGetLabLockEntriesResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public GetLabLockEntriesResultCode Status { get; set; }

    [DataMember]
    public List<wsLabLockEntry> LabLockEntries { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsAddLabLockEntryResult : IResult {
    public wsAddLabLockEntryResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public AddLabLockEntryResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetFavoriteLabsDisplayListResult : IResult {
    public wsGetFavoriteLabsDisplayListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public GetFavoriteLabsResultCode Status { get; set; }

    /// <summary>
    /// Although this property is named LabList like the select-list variant below, it holds full
    /// wsCustomerComplete records rather than wsLab entries.
    /// </summary>
    [DataMember]
    public List<wsCustomerComplete> LabList { get; set; }

    [DataMember]
    public Guid SessionId { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetFavoriteLabsSelectListResult : IResult {
    public wsGetFavoriteLabsSelectListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public GetFavoriteLabsResultCode Status { get; set; }

    [DataMember]
    public List<wsLab> LabList { get; set; }

    [DataMember]
    public Guid SessionId { get; set; }

    /// <summary>
    /// LabLock is a separate flag sent alongside LabList and is assigned independently of the list
    /// contents.
    /// </summary>
    [DataMember]
    public bool LabLock { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetLabIconResult : IResult {
    /// <summary>
    /// Besides the session, the constructor records which lab the icon belongs to, so each response
    /// names its lab by LabId.
    /// </summary>
    public wsGetLabIconResult(Guid sessionId, Guid labId) {
      SessionId = sessionId;
      LabId = labId;
    }

    [DataMember]
    public GetLabIconResultCode Status { get; set; }

    /// <summary>
    /// Null until set; the serializer sends a byte array as a single base64-encoded element.
    /// </summary>
    [DataMember]
    public byte[] Icon { get; set; }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public Guid LabId { get; set; }

    public bool OperationSuccessful { get; set; }
  }
  [DataContract]
  public class wsGetTimeZoneListResult : IResult {
    public wsGetTimeZoneListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    /// <summary>
    /// Time zone and workflow lists use GetListResultCode instead of the GetValueListResultCode
    /// shared by the other lookup lists.
    /// </summary>
    [DataMember]
    public GetListResultCode Status { get; set; }

    [DataMember]
    public List<wsTimeZone> TimeZones { get; set; }

    [DataMember]
    public Guid SessionId { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsGetWorkflowListResult : IResult {
    public wsGetWorkflowListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public GetListResultCode Status { get; set; }

    [DataMember]
    public List<wsWorkflow> WorkflowList { get; set; }

    [DataMember]
    public Guid SessionId { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsResendLabLockInformationResult : IResult {
    public wsResendLabLockInformationResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public ResendLabLockInformationResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  [DataContract]
  public class wsDeactivateLabLockResult : IResult {
    public wsDeactivateLabLockResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public DeactivateLabLockResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }
  }

  /// <summary>
  /// This class has no constructor, so SessionId and every other property start at their defaults
  /// and must be assigned after creation.
  /// </summary>
  [DataContract]
  public class wsAcceptLabLockResult : IResult {
    [DataMember]
    public AcceptLabLockResultCode Status { get; set; }

    [DataMember]
    public wsUser User { get; set; }

    /// <summary>
    /// Login and Password are data members, so whatever values are assigned to them are returned to
    /// the client in the response.
    /// </summary>
    [DataMember]
    public string Login { get; set; }

    [DataMember]
    public string Password { get; set; }

    [DataMember]
    public wsLabLockEntry LabLock { get; set; }

    public bool OperationSuccessful { get; set; }

    /// <summary>
    /// SessionId has no [DataMember], so IResult code can read it in-process but it is not part of
    /// this response's wire contract.
    /// </summary>
    public Guid SessionId { get; set; }
  }

  [DataContract]
  public class wsGetAllLabProfileElementsResult : IResult {
    public wsGetAllLabProfileElementsResult(Guid sessionId) {
      SessionId = sessionId;
    }

    [DataMember]
    public GetAllLabProfileElementsResultCode Status { get; set; }

    public bool OperationSuccessful { get; set; }

    [DataMember]
    public Guid SessionId { get; set; }

    /// <summary>
    /// These three lists are independent and each is null until assigned; wsLabComplete carries
    /// lists of the same element types.
    /// </summary>
    [DataMember]
    public List<wsLabProfileMaterialClass> MaterialClasses { get; set; }

    [DataMember]
    public List<wsLabProfileRestorationType> RestorationTypes { get; set; }

    [DataMember]
    public List<wsLabProfileShade> Shades { get; set; }
  }

  [DataContract]
  public class wsUpdateLabProfileResult : IResult {
    public wsUpdateLabProfileResult(Guid sessionId) {
      SessionId = sessionId;
    }

    public bool OperationSuccessful { get; set; }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public UpdateLabProfileResultCode Status { get; set; }
  }

  [DataContract]
  public class wsGetConnectedPurchaserListResult : IResult {
    public wsGetConnectedPurchaserListResult(Guid sessionId) {
      SessionId = sessionId;
    }

    public bool OperationSuccessful { get; set; }

    [DataMember]
    public GetConnectedPurchaserListResultCode Status { get; set; }

    /// <summary>
    /// Purchasers come back as wsDentistComplete, the same type wsGetDentistCompleteResult uses for
    /// a single dentist.
    /// </summary>
    [DataMember]
    public List<wsDentistComplete> PurchaserList { get; set; }

    [DataMember]
    public Guid SessionId { get; set; }

    [DataMember]
    public int TotalCount { get; set; }
  }
} 
