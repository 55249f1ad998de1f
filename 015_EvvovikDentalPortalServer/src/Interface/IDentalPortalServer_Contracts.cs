/*
 * Defines the serializable result objects the dental portal server returns for user, staff, role,
 * password and username-uniqueness operations. Each class implements IResult and pairs a session
 * Guid with a Status enum specific to its operation. Where the operation returns data, it also
 * carries a payload such as a user, a role or a list. Serialization is opt-in through
 * [DataContract], so only members marked [DataMember] are sent, and OperationSuccessful is never
 * marked in this file. Most classes take the session id in their constructor, but
 * wsGetDateTimeResult, wsGetCurrentUserShouldResetPasswordResult and wsSetPasswordResult have none
 * and rely on property assignment.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{   
    #region RESULTS

    [DataContract]
    public class wsGetUserDetailResult : IResult
    {
        /// <summary>
        /// No parameterless constructor is declared, so code must supply the session id here.
        /// DataContractSerializer does not call constructors when deserializing, so a received
        /// SessionId comes only from the message.
        /// </summary>
        public wsGetUserDetailResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public GetUserDetailResultCode Status { get; set; }
        [DataMember]
        public wsUserComplete User { get; set; }
        /// <summary>
        /// This is not a [DataMember], so a deserialized copy always holds false and only Status
        /// carries the outcome across the wire.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsGetRoleDetailResult : IResult
    {
        public wsGetRoleDetailResult(Guid sessionId) { SessionId = sessionId; }

        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public GetRoleDetailResultCode Status { get; set; }
        [DataMember]
        public wsRoleComplete Role { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsGetStaffUserDetailResult : IResult
    {
        public wsGetStaffUserDetailResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public GetUserDetailResultCode Status { get; set; }
        [DataMember]
        public wsStaffUserComplete User { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsGetUserListResult : IResult
    {
        public wsGetUserListResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public GetUserListResultCode Status { get; set; }
        [DataMember]
        public List<wsUser> UserList { get; set; }
        /// <summary>
        /// TotalCount is a separate member from UserList, so nothing here forces it to equal
        /// UserList.Count. A null UserList is still serialized alongside it.
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsGetFlatUserListResult : IResult
    {
        public wsGetFlatUserListResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public GetUserListResultCode Status { get; set; }
        /// <summary>
        /// This has the same shape and the same GetUserListResultCode as wsGetUserListResult, but
        /// the list holds wsFlatUser items instead of wsUser.
        /// </summary>
        [DataMember]
        public List<wsFlatUser> UserList { get; set; }
        [DataMember]
        public int TotalCount { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsGetDateTimeResult : IResult
    {
        [DataMember]
        public DateTime DateTimeValue { get; set; }
        [DataMember]
        public GetDateTimeResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
        /// <summary>
        /// SessionId has no [DataMember] and there is no constructor, so the session id is not
        /// serialized for this result and stays Guid.Empty unless assigned.
        /// </summary>
        public Guid SessionId { get; set; }
    }

    [DataContract]
    public class wsGetCurrentUserShouldResetPasswordResult : IResult
    {
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public bool PasswordIsExpired { get; set; }
        [DataMember]
        public GetCurrentUserShouldResetPasswordResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsResetPasswordResult : IResult
    {
        public wsResetPasswordResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public ResetPasswordResultCode Status { get; set; }
        /// <summary>
        /// [DataMember] has no Name, so the lower-case property name becomes the serialized member
        /// name, and renaming it changes the contract.
        /// </summary>
        [DataMember]
        public string newPassword { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsChangePasswordResult : IResult
    {
        public wsChangePasswordResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public ChangePasswordResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsSetPasswordResult : IResult
    {
        [DataMember]
        public SetPasswordResultCode Status { get; set; }
        [DataMember]
        public wsUser User { get; set; }
        public bool OperationSuccessful { get; set; }
        /// <summary>
        /// As in wsGetDateTimeResult, SessionId is outside the contract, so only Status and User
        /// are serialized.
        /// </summary>
        public Guid SessionId { get; set; }
    }

    [DataContract]
    public class wsIsUsernameUniqueResult : IResult
    {
        public wsIsUsernameUniqueResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        /// <summary>
        /// This class shares IsUniqueResultCode with wsIsUserUniqueResult, and neither carries a
        /// payload, so the answer lies only in Status.
        /// </summary>
        [DataMember]
        public IsUniqueResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsIsUserUniqueResult : IResult
    {
        public wsIsUserUniqueResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public IsUniqueResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    [DataContract]
    public class wsGetStaffRolesResult : IResult
    {
        public wsGetStaffRolesResult(Guid sessionId) { SessionId = sessionId; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public GetStaffRolesResultCode Status { get; set; }
        /// <summary>
        /// Holds full wsRoleComplete objects, the same type that wsGetRoleDetailResult returns for
        /// a single role.
        /// </summary>
        [DataMember]
        public List<wsRoleComplete> StaffRoles { get; set; }
        public bool OperationSuccessful { get; set; }
    }

    #endregion
}
