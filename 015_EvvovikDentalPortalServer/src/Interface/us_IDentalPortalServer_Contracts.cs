/*
 * Declares the data contracts for dental order handling and for distributing portal client
 * assemblies. Order commands return small results (moAcceptOrderResult, moDeclineOrderResult,
 * wsDeleteOrderResult) that hold a session Guid and a status code. Order data travels either as
 * moFlatOrder, with dentist and lab as plain strings, or as moOrder, with nested moDentist, moLab,
 * patient, files, restorations and comments. Filter definitions nest as moGroupedFilterList, then
 * moGroup, then moRow. A portal client package is made of three files (portal client, resource and
 * sys-resource), either embedded as wsAssemblyFile objects or referenced by file Guid in the
 * update form.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
namespace Evvovik.DentalPortal.Server.Interface
{
    #region RESULTS
    [DataContract]
    public class moAcceptOrderResult : IResult
    {
        /// <summary>
        /// As with the other results here, code sets the session id through the constructor.
        /// DataContractSerializer skips constructors on deserialization, so the received SessionId
        /// is whatever the message held.
        /// </summary>
        public moAcceptOrderResult(Guid sessionId) { SessionId = sessionId; }

        [DataMember]
        public AcceptOrderResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
        /// <summary>
        /// This is not a [DataMember], so a deserialized copy always reads false and the receiver
        /// has only Status to go on.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class moDeclineOrderResult : IResult
    {
        public moDeclineOrderResult(Guid sessionId) { SessionId = sessionId; }

        [DataMember]
        public DeclineOrderResultCode Status { get; set; }
        [DataMember]
        public Guid SessionId { get; set; }
        public bool OperationSuccessful { get; set; }
    }


    /// <summary>
    /// All five members are plain strings, so criteria, operator and value pass through this type
    /// unparsed and unchecked.
    /// </summary>
    [DataContract]
    public class moRow
    {
        [DataMember]
        public string Display { get; set; }
        [DataMember]
        public string FilterCriteria { get; set; }
        [DataMember]
        public string FilterOperator { get; set; }
        [DataMember]
        public string FilterValue { get; set; }
        [DataMember]
        public string Tag { get; set; }
    }

    [DataContract]
    public class moGroup
    {
        [DataMember]
        public string Title { get; set; }
        /// <summary>
        /// Rows may be null if never assigned, since no member here is initialized.
        /// </summary>
        [DataMember]
        public List<moRow> Rows { get; set; }
        /// <summary>
        /// OrderIndex is carried alongside the list position, and nothing in these types keeps
        /// Groups sorted by it.
        /// </summary>
        [DataMember]
        public int OrderIndex { get; set; }
    }
    [DataContract]
    public class moGroupedFilterList
    {
        [DataMember]
        public List<moGroup> Groups { get; set; }
    }

    /// <summary>
    /// Holds Counts for every order state.
    /// </summary>
    [DataContract]
    public class moCountOrderStates
    {
        /// <summary>
        /// These are three independent integers, and nothing here ties them to a total or keeps
        /// them consistent with each other.
        /// </summary>
        [DataMember]
        public int Ordered { get; set; }
        [DataMember]
        public int Accepted { get; set; }
        [DataMember]
        public int Declined { get; set; }
    }

    /// <summary>
    /// Dentist and Lab are single strings here instead of the moDentist and moLab objects of
    /// moOrder, and restorations are reduced to AbstractRestorationString.
    /// </summary>
    [DataContract]
    public class moFlatOrder
    {
        [DataMember]
        public Guid Uid { get; set; } // order uid

        [DataMember]
        public long OrderNumber { get; set; }

        [DataMember]
        public string Dentist { get; set; }

        [DataMember]
        public string Lab { get; set; }

        /// <summary>
        /// Nullable, so an order without a return date serializes as nil. ReturnTimeIsMandatory is
        /// a separate flag and is not derived from whether ReturnDate is set.
        /// </summary>
        [DataMember]
        public DateTime? ReturnDate { get; set; } // return data to client (ordered by the dentist)

        [DataMember]
        public bool ReturnTimeIsMandatory { get; set; }

        [DataMember]
        public string AbstractRestorationString { get; set; }

        [DataMember]
        public wsOrderState State { get; set; }
    }

    
    [DataContract]
    public class moOrder
    {
        [DataMember]
        public Guid Uid { get; set; } // order uid

        [DataMember]
        public long OrderNumber { get; set; }

        /// <summary>
        /// InfiniDentOrderID is a string kept beside the Guid Uid and the numeric OrderNumber, so
        /// an order carries three separate identifiers.
        /// </summary>
        [DataMember]
        public string InfiniDentOrderID { get; set; }
        [DataMember]
        public moDentist Dentist { get; set; }
        [DataMember]
        public moLab Lab { get; set; }
        [DataMember]
        public wsPatient Patient { get; set; }
        /// <summary>
        /// DentalCaseFile is a single wsFile, while AdditionalFiles below is a list of the same
        /// type.
        /// </summary>
        [DataMember]
        public wsFile DentalCaseFile { get; set; }
        [DataMember]
        public List<wsRestoration> Restorations { get; set; }
        [DataMember]
        public DateTime? ReturnDate { get; set; } // return data to client (ordered by the dentist)
        [DataMember]
        public bool ReturnTimeIsMandatory { get; set; }
        [DataMember]
        public DateTime? OrderDate { get; set; }
        [DataMember]
        public string Instruction { get; set; }
        [DataMember]
        public List<wsFile> AdditionalFiles { get; set; }
        [DataMember]
        public wsOrderState State { get; set; }

        /// <summary>
        /// CreatingUser uses wsUser, not the wsUserComplete type returned by user-detail lookups.
        /// </summary>
        [DataMember]
        public wsUser CreatingUser { get; set; }

        [DataMember]
        public List<wsOrderComment> OrderComments { get; set; }
    }

    /// <summary>
    /// moDentist and moLab have identical members but are distinct data contracts, so a change to
    /// one does not carry over to the other.
    /// </summary>
    [DataContract]
    public class moDentist
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public string CompanyName { get; set; } // i.g. the doctor or the company/company
        /// <summary>
        /// Billing and shipping addresses are separate moAddress objects, and either may be null.
        /// </summary>
        [DataMember]
        public moAddress BillingAddress { get; set; }
        [DataMember]
        public moAddress ShippingAddress { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string Fax { get; set; }
        /// <summary>
        /// Timezone and Language are free strings, and no format is enforced here.
        /// </summary>
        [DataMember]
        public string Timezone { get; set; }
        [DataMember]
        public string Website { get; set; }
        [DataMember]
        public string Language { get; set; }
    }

    [DataContract]
    public class moLab
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public string CompanyName { get; set; }
        [DataMember]
        public moAddress BillingAddress { get; set; }
        [DataMember]
        public moAddress ShippingAddress { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string Fax { get; set; }
        [DataMember]
        public string Timezone { get; set; }
        [DataMember]
        public string Website { get; set; }
        [DataMember]
        public string Language { get; set; }
    }

    /// <summary>
    /// Same shape as moAcceptOrderResult and moDeclineOrderResult, with DeleteOrderResultCode as
    /// the status.
    /// </summary>
    [DataContract]
    public class wsDeleteOrderResult : IResult
    {
        public wsDeleteOrderResult(Guid sessionId) { SessionId = sessionId; }

        [DataMember]
        public DeleteOrderResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
        public bool OperationSuccessful { get; set; }
    }
    /// <summary>
    /// Carries the three portal client files as wsAssemblyFile objects, together with
    /// UpdateIsCritical and UpdateWaitingPeriod. Any of the three files may be null if not set.
    /// </summary>
    [DataContract]
    public class wsUpdatePortalClientResult : IResult
    {
        public wsUpdatePortalClientResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public UpdatePortalClientResultCode Status { get; set; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public wsAssemblyFile PortalClientAssemblyFile { get; set; }
        [DataMember]
        public wsAssemblyFile PortalClientResourceFile { get; set; }
        [DataMember]
        public wsAssemblyFile PortalClientSysResourceFile { get; set; }
        [DataMember]
        public bool UpdateIsCritical { get; set; }
        /// <summary>
        /// This is an int with no unit given in this type. An unset value is 0, and 0 is what gets
        /// serialized.
        /// </summary>
        [DataMember]
        public int UpdateWaitingPeriod { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    /// <summary>
    /// wsAddAssemblyFileResult and wsCreateAssemblyFileResult have the same members and differ only
    /// in their status enum type. AssemblyFileId stays Guid.Empty unless set.
    /// </summary>
    [DataContract]
    public class wsAddAssemblyFileResult : IResult
    {
        public wsAddAssemblyFileResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public AddAssemblyFileResultCode Status { get; set; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public Guid AssemblyFileId { get; set; }
        [DataMember]
        public wsAssemblyTypes AssemblyType { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsCreateAssemblyFileResult : IResult
    {
        public wsCreateAssemblyFileResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public CreateAssemblyFileResultCode Status { get; set; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public Guid AssemblyFileId { get; set; }
        [DataMember]
        public wsAssemblyTypes AssemblyType { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsGetApplicationListResult : IResult
    {
        public wsGetApplicationListResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        /// <summary>
        /// Uses the generic GetListResultCode rather than an enum named for applications.
        /// </summary>
        [DataMember]
        public GetListResultCode Status { get; set; }
        [DataMember]
        public List<wsApplication> ApplicationList { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsAddApplicationResult : IResult
    {
        public wsAddApplicationResult(Guid sessionId) { SessionId = sessionId; }

        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public AddApplicationResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsGetPortalClientAssembliesResult : IResult
    {
        public wsGetPortalClientAssembliesResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public List<wsPortalClientAssembly> AssemblyList { get; set; }
        [DataMember]
        public GetPortalClientAssembliesResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsGetPortalClientAssemblyResult : IResult
    {
        public wsGetPortalClientAssemblyResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        /// <summary>
        /// Holds the full assembly with its embedded file objects. If this is left null, only
        /// Status carries information.
        /// </summary>
        [DataMember]
        public wsPortalClientAssemblyComplete PortalClientAssembly { get; set; }
        [DataMember]
        public GetPortalClientAssemblyResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsDuplicatePortalClientAssemblyResult : IResult
    {
        public wsDuplicatePortalClientAssemblyResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        /// <summary>
        /// Only a status comes back, and this contract returns no id for the duplicate.
        /// </summary>
        [DataMember]
        public DuplicatePortalClientAssemblyResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsCreatePortalClientAssemblyResult : IResult
    {
        public wsCreatePortalClientAssemblyResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public CreatePortalClientAssemblyResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsUpdatePortalClientAssemblyResult : IResult
    {
        public wsUpdatePortalClientAssemblyResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public UpdatePortalClientAssemblyResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    /// <summary>
    /// Describes one stored file by id, size, checksum, version and type. No member here computes
    /// or verifies the checksum.
    /// </summary>
    [DataContract]
    public class wsAssemblyFile
    {
        [DataMember]
        public Guid AssemblyFileId { get; set; }
        [DataMember]
        public long FileSize { get; set; }
        [DataMember]
        public string Checksum { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public wsAssemblyTypes AssemblyType { get; set; }
        // Members that 041's profile maps into the client's AssemblyFile.
        [DataMember]
        public Guid Guid { get; set; }
        /// <summary>
        /// FilePath and StorageFilePath are separate strings, and StorageFileNumber is a string,
        /// not a numeric type.
        /// </summary>
        [DataMember]
        public string FilePath { get; set; }
        [DataMember]
        public string StorageFilePath { get; set; }
        [DataMember]
        public string StorageFileNumber { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the UTC offset with the timestamp, unlike the DateTime fields on
        /// orders.
        /// </summary>
        [DataMember]
        public DateTimeOffset VersionDate { get; set; }
    }

    [DataContract]
    public class wsApplication
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Version { get; set; }
    }

    /// <summary>
    /// List-item form of a portal client assembly, which reports the three file versions as strings
    /// instead of embedding wsAssemblyFile objects.
    /// </summary>
    [DataContract]
    public class wsPortalClientAssembly
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public wsPortalClientAssemblyState State { get; set; }
        [DataMember]
        public string AssemblyDllVersion { get; set; }
        [DataMember]
        public string ResourceDllVersion { get; set; }
        [DataMember]
        public string SysResourceDllVersion { get; set; }
    }

    /// <summary>
    /// Full form, in which the three wsAssemblyFile members are embedded objects and any of them
    /// may be null. UpdateIsCritical and UpdateWaitingPeriod match the members of the same names in
    /// wsUpdatePortalClientResult.
    /// </summary>
    [DataContract]
    public class wsPortalClientAssemblyComplete
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string AdditionalInformation { get; set; }
        [DataMember]
        public wsPortalClientAssemblyState State { get; set; }
        [DataMember]
        public wsAssemblyFile PortalClientAssemblyFile { get; set; }
        [DataMember]
        public wsAssemblyFile ResourceAssemblyFile { get; set; }
        [DataMember]
        public wsAssemblyFile SysResourceAssemblyFile { get; set; }
        [DataMember]
        public bool UpdateIsCritical { get; set; }
        [DataMember]
        public int UpdateWaitingPeriod { get; set; }
    }

    /// <summary>
    /// Update form of the same assembly. Its files are referenced only by Guid instead of embedded
    /// wsAssemblyFile objects, using the same Guid type as AssemblyFileId in the add and create
    /// file results. An id left unset is sent as Guid.Empty.
    /// </summary>
    [DataContract]
    public class wsPortalClientAssemblyForUpdate
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string AdditionalInformation { get; set; }
        [DataMember]
        public wsPortalClientAssemblyState State { get; set; }
        [DataMember]
        public Guid PortalClientAssemblyFileId { get; set; }
        [DataMember]
        public Guid ResourceAssemblyFileId { get; set; }
        [DataMember]
        public Guid SysResourceAssemblyFileId { get; set; }
        [DataMember]
        public bool UpdateIsCritical { get; set; }
        [DataMember]
        public int UpdateWaitingPeriod { get; set; }
    }
    #endregion
}
