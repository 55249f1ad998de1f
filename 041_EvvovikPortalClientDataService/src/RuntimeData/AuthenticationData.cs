/*
 * Wraps an authentication repository. It gathers the workstation's identity data for workstation
 * login and writes login results into the shared runtime data. A successful workstation login
 * stores the returned session id in runtimeData. The logout, user login and session culture calls
 * throw SessionException while that id is Guid.Empty, so a session id must be set first, as a
 * successful workstation login does. User login also checks the returned user's roles and
 * workflows against the requested client type, reports failures through the message handler, and
 * copies the user, workflows and role into runtimeData only when that check passes.
 */
using Unity;
using Evvovik.PortalClient.DataService.Helper;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PortalMessageBoxType = Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    /// <summary>
    /// Every async method checks repository for null when it is called, not in the constructor. A
    /// null repository can therefore be injected, but the first async call fails with
    /// RepositoryException("authentication").
    /// </summary>
    public class AuthenticationData : IAuthenticationData
    {
        private readonly IAuthenticationRepository repository;
        private readonly IRuntimeData runtimeData;
        private readonly IMessageHandler messageHandler;
        /// <summary>
        /// Filled by Unity from the named registration "RestBaseAddress". Only
        /// CryptedUserLoginAsync uses it, passing it to the repository with the credentials.
        /// </summary>
        private readonly string baseAddress;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="authenticationRepository">The repository for authentication 
        /// methods.</param>
        public AuthenticationData(IAuthenticationRepository authenticationRepository,
            IRuntimeData runtimeData,
                                  IMessageHandler messageHandler, [Dependency("RestBaseAddress")] string restBaseAddress)
        {
            repository = authenticationRepository;
            this.runtimeData = runtimeData;
            this.messageHandler = messageHandler;
            this.baseAddress = restBaseAddress;
        }

        /// <summary>
        /// Both accessors forward to the repository's own delegate property, so assigning here
        /// replaces the delegate on the repository instance itself, not a copy held by this class.
        /// </summary>
        public Func<UserLoginResult, Task<UserLoginResult>> CheckUserCredentialsAsync
        {
            get =>
             repository.CheckUserCredentialsAsync;

            set => repository.CheckUserCredentialsAsync = value;
        }

        private string getWebserviceVersion()
        {
            // Reads a static WebServiceVersion value, not anything from the injected runtimeData
            // instance.
            return RuntimeData.WebServiceVersion;
        }

        private string getApplicationName()
        {
            return runtimeData.ControlData.ComProductInfo.Product;
        }

        private string getApplicationVersion()
        {
            string version = "0.0.0.0";

            PortalControlData controlData = runtimeData.ControlData;
            if (!String.IsNullOrWhiteSpace(controlData.ComProductInfo.Version))
            {
                version = controlData.ComProductInfo.Version.Trim();
            }

            return version;
        }

        private string getDongleSerialNumber()
        {
            // Returns an empty string when the dongle list is empty. When several dongles are
            // listed, only the Guid of the first one is used.
            string dongleSerialNumber = string.Empty;

            PortalControlData controlData = runtimeData.ControlData;
            if (controlData.ComConfigurationInfo.DongleInfoList.Count > 0)
            {
                dongleSerialNumber = controlData.ComConfigurationInfo.DongleInfoList.First().Guid;
            }

            return dongleSerialNumber;
        }

        private string getAcquisitionUnitType()
        {
            // This and the neighbouring getters dereference ControlData and ComConfigurationInfo
            // without null-conditional operators, so a null in that chain throws here. The
            // hardware info lines in the login methods use ?. and yield null instead.
            return runtimeData.ControlData.ComConfigurationInfo.AcquisitionUnitType;
        }

        private string getAcquisitionUnitName()
        {
            return runtimeData.ControlData.ComConfigurationInfo.CameraInfo.Camera;
        }

        private string getAcquisitionUnitSerialNumber()
        {
            return runtimeData.ControlData.ComConfigurationInfo.CameraInfo.SerialNumber;
        }

        /// <summary>
        /// Returns true only when the user's role suits the client type and every workflow that
        /// type requires is present. Role mismatches show a message box only when isAutoLogin is
        /// false, but missing-workflow boxes are shown even during auto login. Each workflow check
        /// after the first runs only while the result is still true, so at most one missing
        /// workflow is reported. Example: a dentist with workflows ["Dentist_Order_Create"] on
        /// CerecConnectOrder passes the first check, fails Dentist_Cart_List_Show, sees one box
        /// naming that workflow, and gets false without Dentist_Order_List_Show being checked.
        /// </summary>
        private bool checkRolesAndWorkflowsForPortalClientType(User user, List<string> workflowList, PortalClientType portalClientType, bool isAutoLogin)
        {
            bool userValidForClinet = false;
            switch (portalClientType)
            {
                // portal client or order client
                case PortalClientType.CerecConnectOrder:
                case PortalClientType.Chat:
                    {
                        // CerecConnectOrder and Chat share this branch: the user must be a dentist
                        // and must have the create, cart-list and order-list workflows.
                        userValidForClinet = user.IsDentistUser();
                        if (!userValidForClinet)
                        {
                            if (!isAutoLogin)
                            {
                                messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Error), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.WrongDentistLogin), PortalMessageBoxType.eMBT_Ok);
                            }
                        }
                        else // dentist
                        {
                            if (!workflowList.Contains("Dentist_Order_Create"))
                            {
                                // The message is the localized "workflow removed" text, a line
                                // break, and then the raw workflow name.
                                string message = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.WorkflowRemoved), Environment.NewLine, "Dentist_Order_Create");
                                messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Error), message, PortalMessageBoxType.eMBT_Ok);
                                userValidForClinet = false;
                            }

                            // The userValidForClinet guard stops further checks once one workflow
                            // is missing, so the user sees only one box.
                            if (userValidForClinet && !workflowList.Contains("Dentist_Cart_List_Show"))
                            {
                                string message = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.WorkflowRemoved), Environment.NewLine, "Dentist_Cart_List_Show");
                                messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Error), message, PortalMessageBoxType.eMBT_Ok);
                                userValidForClinet = false;
                            }
                            if (userValidForClinet && !workflowList.Contains("Dentist_Order_List_Show"))
                            {
                                string message = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.WorkflowRemoved), Environment.NewLine, "Dentist_Order_List_Show");
                                messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Error), message, PortalMessageBoxType.eMBT_Ok);
                                userValidForClinet = false;
                            }
                        }
                    }
                    break;
                case PortalClientType.CaseInfo:
                    {
                        // CaseInfo also requires a dentist, but only the cart-list and order-list
                        // workflows, not Dentist_Order_Create.
                        userValidForClinet = user.IsDentistUser();
                        if (!userValidForClinet)
                        {
                            if (!isAutoLogin)
                            {
                                messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Error), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.WrongDentistLogin), PortalMessageBoxType.eMBT_Ok);
                            }
                        }
                        else // dentist
                        {
                            // check workflow for plugin
                            if (!workflowList.Contains("Dentist_Cart_List_Show"))
                            {
                                string message = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.WorkflowRemoved), Environment.NewLine, "Dentist_Cart_List_Show");
                                messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Error), message, PortalMessageBoxType.eMBT_Ok);
                                userValidForClinet = false;
                            }
                            if (userValidForClinet && !workflowList.Contains("Dentist_Order_List_Show"))
                            {
                                string message = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.WorkflowRemoved), Environment.NewLine, "Dentist_Order_List_Show");
                                messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Error), message, PortalMessageBoxType.eMBT_Ok);
                                userValidForClinet = false;
                            }
                        }
                    }
                    break;
                case PortalClientType.InLabOrder:
                    {
                        // InLabOrder needs a chat user who is also a dentist or lab user. No
                        // workflow is checked for this type.
                        userValidForClinet = user.IsChatUser() && (user.IsDentistUser() || user.IsLabUser());
                        if (!userValidForClinet && !isAutoLogin)
                        {
                            messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Error), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.UserNotAllowedIntoChat),
                                PortalMessageBoxType.eMBT_Ok);
                        }
                    }
                    break;
                case PortalClientType.InLab:
                    {
                        // InLab needs a lab user who has the Lab_Order_List_Show workflow.
                        userValidForClinet = user.IsLabUser();
                        if (!userValidForClinet)
                        {
                            if (!isAutoLogin)
                            {
                                messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Error), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.NoLabPortalInter), PortalMessageBoxType.eMBT_Ok);
                            }
                        }
                        else // lab user
                        {
                            if (!workflowList.Contains("Lab_Order_List_Show"))
                            {
                                string message = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.WorkflowRemoved), Environment.NewLine, "Lab_Order_List_Show");
                                messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Error), message, PortalMessageBoxType.eMBT_Ok);
                                userValidForClinet = false;
                            }
                        }
                    }
                    break;
            }

            // Any client type without a case here leaves the result false, so login is rejected
            // with no message box.
            return userValidForClinet;
        }


        /// <summary>
        /// Calls the get date time method of the authentication repository.
        /// </summary>
        /// <returns>Returns a <see cref="GetDateTimeResult"/>.</returns>
        public virtual async Task<GetDateTimeResult> GetDateTimeAsync()
        {
            // Unlike the session-bound calls, this one does not check the session id, so it can
            // run before a workstation login.
            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            return await repository.GetDateTimeAsync();
        }
        
        /// <summary>
        /// Calls the workstation login method of the authentication repository.
        /// </summary>
        /// <returns>Returns a <see cref="WorkstationLoginResult"/>.</returns>
        public virtual async Task<WorkstationLoginResult> WorkstationLoginChatAsync()
        {
            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            string webserviceVersion = getWebserviceVersion();

            string applicationName = getApplicationName();

            string applicationVersion = getApplicationVersion();

            string dongleSerialNumber = getDongleSerialNumber();

            string acquisitionUnitType = getAcquisitionUnitType();

            // CPU id, disk serial and MAC address are read from the local machine through
            // SystemHelper, not from runtime data.
            string cpuId = SystemHelper.GetCpuId();

            string hardDiskSerialNumber = SystemHelper.GetSystemHardDiskSerialNumber();

            string systemMacAddress = SystemHelper.GetMacAddress();

            string acquisitionUnitName = getAcquisitionUnitName();

            string acquisitionUnitSerialNumber = getAcquisitionUnitSerialNumber();

            string assemblyName = runtimeData.AssemblyName;

            // The chat login always sends the plain assembly version. The portal client login
            // sends the plugin version instead when one is set.
            string assemblyVersion = runtimeData.AssemblyVersion;

            // If ControlData, ComConfigurationInfo or SystemInfo is null, each of these values
            // becomes null and is passed to the repository as null.
            string hwInfoVendor = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoVendor;
            string hwInfoName = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoName;
            string hwInfoVersion = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoVersion;
            string hwInfoIdentifyingNumber = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoIdentifyingNumber;

            WorkstationLoginResult result =
                await
                    repository.WorkstationLoginChatAsync(webserviceVersion, applicationName, applicationVersion,
                        dongleSerialNumber, acquisitionUnitType, cpuId, hardDiskSerialNumber, systemMacAddress, acquisitionUnitName,
                        acquisitionUnitSerialNumber, assemblyName, assemblyVersion,
                        hwInfoVendor, hwInfoName, hwInfoVersion, hwInfoIdentifyingNumber);

            // The session id is stored only on success. For any other status,
            // runtimeData.SessionId keeps whatever value it had before.
            if (result.Status == WorkstationLoginResultCode.WorkstationLoginSuccessful)
            {
                runtimeData.SessionId = result.SessionId;

            }

            // The result is returned whatever its status, so callers must inspect Status
            // themselves.
            return result;
        }


        /// <summary>
        /// Collects the same data as WorkstationLoginChatAsync but calls the portal client login on
        /// the repository, with two differences: the version source and the forwarded notify flag.
        /// </summary>
        public virtual async Task<WorkstationLoginResult> WorkstationLoginPortalClientAsync(bool notifyUserOnNegativeResult = true)
        {
            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            string webserviceVersion = getWebserviceVersion();

            string applicationName = getApplicationName();

            string applicationVersion = getApplicationVersion();

            string dongleSerialNumber = getDongleSerialNumber();

            string acquisitionUnitType = getAcquisitionUnitType();

            string cpuId = SystemHelper.GetCpuId();

            string hardDiskSerialNumber = SystemHelper.GetSystemHardDiskSerialNumber();

            string systemMacAddress = SystemHelper.GetMacAddress();

            string acquisitionUnitName = getAcquisitionUnitName();

            string acquisitionUnitSerialNumber = getAcquisitionUnitSerialNumber();

            string assemblyName = runtimeData.AssemblyName;

            // Prefers the plugin version when it is non-null. For example, with
            // CurrentlyUsedPluginVersion null, AssemblyVersion is sent.
            string assemblyVersion = runtimeData.CurrentlyUsedPluginVersion ?? runtimeData.AssemblyVersion;

            string hwInfoVendor = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoVendor;
            string hwInfoName = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoName;
            string hwInfoVersion = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoVersion;
            string hwInfoIdentifyingNumber = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoIdentifyingNumber;

            // notifyUserOnNegativeResult is passed to the repository unchanged; this class does
            // not act on it.
            WorkstationLoginResult result =
                await
                    repository.WorkstationLoginPortalClientAsync(webserviceVersion, applicationName, applicationVersion,
                        dongleSerialNumber, acquisitionUnitType, cpuId, hardDiskSerialNumber, systemMacAddress, acquisitionUnitName,
                        acquisitionUnitSerialNumber, assemblyName, assemblyVersion,
                        hwInfoVendor, hwInfoName, hwInfoVersion, hwInfoIdentifyingNumber, notifyUserOnNegativeResult);

            if (result.Status == WorkstationLoginResultCode.WorkstationLoginSuccessful)
            {
                runtimeData.SessionId = result.SessionId;

            }

            return result;
        }

        /// <summary>
        /// Calls the workstation logout method of the authentication repository.
        /// </summary>
        /// <returns>Returns a <see cref="WorkstationLogoutResult"/>.</returns>
        public virtual async Task<WorkstationLogoutResult> WorkstationLogoutAsync()
        {
            // The session check runs before the repository check, so with no session a
            // SessionException is thrown even when the repository is null. runtimeData.SessionId
            // is left unchanged by this method.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }


            return await
                repository.WorkstationLogoutAsync(runtimeData.SessionId);
        }

        /// <summary>
        /// Calls the user login method of the authentication repository.
        /// </summary>
        /// <param name="username">Takes a username.</param>
        /// <param name="cryptedPassword">Takes an encrypted password.</param>
        /// <returns>Returns a <see cref="UserLoginResult"/>.</returns>
        public virtual async Task<UserLoginResult> CryptedUserLoginAsync(string username, string cryptedPassword, PortalClientType clientType,
            bool isAutoLogin = false, CancellationToken ct = default)
        {
            // A token that is already cancelled returns an unknownError result instead of
            // throwing. This happens before any other check, so a missing session or empty
            // credentials are not reported in that case.
            if (ct.IsCancellationRequested)
            {
                return new UserLoginResult()
                {
                    Status = UserLoginResultCode.unknownError
                };
            }

            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            // Null and empty strings both raise ArgumentException here, not ArgumentNullException.
            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentException("username is null or empty");
            }
            if (string.IsNullOrEmpty(cryptedPassword))
            {
                throw new ArgumentException("cryptedPassword is null or empty");
            }

            // The token is also passed to the repository, so cancellation that happens during the
            // call is left to the repository.
            UserLoginResult result = await repository.CryptedUserLoginAsync(runtimeData.SessionId, this.baseAddress,
                username, cryptedPassword, ct);

            // Roles and workflows are checked only after successful authentication. Every other
            // status is returned as the repository gave it.
            if (result.Status == UserLoginResultCode.UserAuthenticationSuccessful)
            {
                if (checkRolesAndWorkflowsForPortalClientType(result.User, result.UserWorkflows, clientType, isAutoLogin))
                {
                    // UserRole and UserRoleFilter are both set from the same UserType, so the role
                    // filter starts out equal to the user's own role.
                    runtimeData.User = result.User;
                    runtimeData.UserWorkflows = result.UserWorkflows;
                    runtimeData.UserRole = result.UserType;
                    runtimeData.UserRoleFilter = result.UserType;
                }
                else
                {
                    // A failed role or workflow check is reported to the caller as unknownError.
                    // runtimeData is not updated in that case, so any user stored earlier stays in
                    // place.
                    result.Status = UserLoginResultCode.unknownError;
                }
            }

            return result;
        }

        /// <summary>
        /// Calls the user logout method of the authentication repository.
        /// </summary>
        /// <returns>Returns a <see cref="UserLogoutResult"/>.</returns>
        public virtual async Task<UserLogoutResult> UserLogoutAsync()
        {
            // Checks the session before the repository, as WorkstationLogoutAsync does.
            // runtimeData.User and the workflow data are not cleared here.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            
            return await repository.UserLogoutAsync(runtimeData.SessionId);
        }

        /// <summary>
        /// Calls the set session culture method of the authentication repository.
        /// </summary>
        /// <param name="cultureCode">Takes a culture code.</param>
        /// <returns>Returns a <see cref="SetSessionCultureResult"/>.</returns>
        public virtual async Task<SetSessionCultureResult> SetSessionCultureAsync(string cultureCode = "en-US",
            CancellationToken ct = default)
        {
            // An already cancelled token returns unknownError without checking the session or
            // repository. The culture defaults to "en-US" when no code is given.
            if (ct.IsCancellationRequested)
            {
                return new SetSessionCultureResult()
                {
                    Status = SetSessionCultureResultCode.unknownError
                };
            }

            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            return await repository.SetSessionCultureAsync(runtimeData.SessionId, cultureCode, ct);
        }

        /// <summary>
        /// Calls the add log entry method of the authentication repository.
        /// </summary>
        /// <param name="message">Takes a message.</param>
        /// <returns>Returns an <see cref="AddLogEntryResult"/>.</returns>
        public virtual async Task<AddLogEntryResult> AddLogEntryAsync(LogType logType,
                                                                      string code,
                                                                      string message,
                                                                      string data,
                                                                      string dataFormat,
                                                                      DateTime timestamp)
        {
            // No Guid.Empty check is made, so log entries can be sent with an empty session id,
            // for example before a workstation login.
            Guid sessionId = runtimeData.SessionId;

            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            return
                await
                    repository.AddLogEntryAsync(sessionId, logType, code, message, data, dataFormat, timestamp);
        }
    }
}
