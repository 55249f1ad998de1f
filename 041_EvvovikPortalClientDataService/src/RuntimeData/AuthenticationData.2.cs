/*
 * Wraps an authentication repository for the portal client: it gathers workstation identity from
 * the injected runtime data and SystemHelper, logs the workstation in, logs users in with a role
 * and workflow check, and handles logout, session culture and log entries. The session id is the
 * shared state. A workstation login stores it in runtimeData only when the server answers Allowed.
 * Workstation logout, user login, user logout and culture calls throw SessionException while it is
 * still Guid.Empty, so a successful workstation login has to come first. AddLogEntryAsync forwards
 * whatever session id is present without checking it.
 */
namespace Evvovik.PortalClient.DataService.RuntimeData
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    using Repository.Interface;

    using Evvovik.PortalClient.DataService.Helper;
    using Evvovik.PortalClient.Domain;
    using Evvovik.PortalClient.Domain.Exceptions;
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.Results;
    using Evvovik.PortalClient.Domain.RuntimeData.Interface;

    using DependencyAttribute = Microsoft.Practices.Unity.DependencyAttribute;

    public class AuthenticationData : IAuthenticationData
    {
        /// <summary>
        /// Every async method checks this for null and throws RepositoryException("authentication")
        /// before calling it; the constructor does not check it.
        /// </summary>
        private readonly IAuthenticationRepository repository;

        /// <summary>
        /// Shared runtime state: the source of control data, assembly info and hardware info for
        /// login, and the store for SessionId, User, workflows and roles after a successful login.
        /// </summary>
        private readonly IRuntimeData runtimeData;

        /// <summary>
        /// Used only by the role and workflow check to show error message boxes.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Injected through the Unity named dependency "RestBaseAddress" and passed only to the
        /// encrypted user login.
        /// </summary>
        private readonly string baseAddress;

        /// <summary>
        /// Unity resolves the interfaces by type and the string by the name "RestBaseAddress"; the
        /// arguments are stored without validation.
        /// </summary>
        public AuthenticationData(
            IAuthenticationRepository authenticationRepository,
            IRuntimeData runtimeData,
            IMessageHandler messageHandler,
            [Dependency("RestBaseAddress")] string restBaseAddress)
        {
            this.repository = authenticationRepository;
            this.runtimeData = runtimeData;
            this.messageHandler = messageHandler;
            this.baseAddress = restBaseAddress;
        }

        private string getWebserviceVersion()
        {
            // Reads WebServiceVersion through RuntimeData directly rather than through the
            // injected runtimeData instance.
            return RuntimeData.WebServiceVersion;
        }

        private string getApplicationName()
        {
            return runtimeData.ControlData.ComProductInfo.Product;
        }

        private string getApplicationVersion()
        {
            var applicationVersion = "0.0.0.0";
            var controlData = runtimeData.ControlData;
            if (!string.IsNullOrWhiteSpace(controlData.ComProductInfo.Version))
            {
                applicationVersion = controlData.ComProductInfo.Version.Trim();
            }

            return applicationVersion;
        }

        private string getDongleSerialNumber()
        {
            // Yields an empty string when no dongle is listed; with several dongles only the first
            // one's Guid is reported.
            var donglSerialNumber = string.Empty;
            var controlData = runtimeData.ControlData;
            if (controlData.ComConfigurationInfo.DongleInfoList.Count > 0)
            {
                donglSerialNumber = controlData.ComConfigurationInfo.DongleInfoList.First().Guid;
            }

            return donglSerialNumber;
        }

        private string getAcquisitionUnitType()
        {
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
        /// Returns true only when the user holds the role required by the client type and, for the
        /// order-related clients, has every required workflow. Each workflow check is guarded by
        /// result, so checking stops at the first missing workflow and only that one is reported.
        /// For example, a dentist on Eos whose list lacks only "Dentist_Cart_List_Show" passes the
        /// order-create check, gets a message naming the cart workflow, and the order-list check is
        /// skipped. A client type not listed in the switch returns false without a message.
        /// </summary>
        private bool checkRolesAndWorkflowsForPortalClientType(User user, System.Collections.Generic.List<string> workflowList, PortalClientType portalClientType, bool isAutoLogin)
        {
            bool result = false;
            switch (portalClientType)
            {
                case PortalClientType.Eos:
                case PortalClientType.DomePortalClient:
                case PortalClientType.Dome:
                    // Eos, DomePortalClient and Dome share one rule: a dentist user with all three
                    // dentist workflows.
                    result = user.IsDentistUser();

                    // isAutoLogin only suppresses the missing-role message; the missing-workflow
                    // messages below still appear during an auto login.
                    if (!result && !isAutoLogin)
                    {
                        messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorHeaderCaption), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorNoWorkflowRight), MessageBoxEnums.PortalMessageBoxType.ErrorSingleButtonStyle);
                    }

                    if (result && (!workflowList.Contains("Dentist_Order_Create")))
                    {
                        // The message is the localized missing-workflow text, a line break, and
                        // the literal workflow name.
                        var requiredWorkflow = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorMissingWorkflow), System.Environment.NewLine, "Dentist_Order_Create");
                        messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorHeaderCaption), requiredWorkflow, MessageBoxEnums.PortalMessageBoxType.ErrorSingleButtonStyle);
                        result = false;
                    }

                    if (result && (!workflowList.Contains("Dentist_Cart_List_Show")))
                    {
                        var requiredWorkflow = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorMissingWorkflow), System.Environment.NewLine, "Dentist_Cart_List_Show");
                        messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorHeaderCaption), requiredWorkflow, MessageBoxEnums.PortalMessageBoxType.ErrorSingleButtonStyle);
                        result = false;
                    }

                    if (result && (!workflowList.Contains("Dentist_Order_List_Show")))
                    {
                        var requiredWorkflow = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorMissingWorkflow), System.Environment.NewLine, "Dentist_Order_List_Show");
                        messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorHeaderCaption), requiredWorkflow, MessageBoxEnums.PortalMessageBoxType.ErrorSingleButtonStyle);
                        result = false;
                    }
                    break;
                case PortalClientType.EosFido:
                    // EosFido requires the same dentist role as Eos but does not require
                    // "Dentist_Order_Create".
                    result = user.IsDentistUser();

                    if (!result && !isAutoLogin)
                    {
                        messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorHeaderCaption), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorNoWorkflowRight), MessageBoxEnums.PortalMessageBoxType.ErrorSingleButtonStyle);
                    }

                    if (result && (!workflowList.Contains("Dentist_Cart_List_Show")))
                    {
                        var requiredWorkflow = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorMissingWorkflow), System.Environment.NewLine, "Dentist_Cart_List_Show");
                        messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorHeaderCaption), requiredWorkflow, MessageBoxEnums.PortalMessageBoxType.ErrorSingleButtonStyle);
                        result = false;
                    }

                    if (result && (!workflowList.Contains("Dentist_Order_List_Show")))
                    {
                        var requiredWorkflow = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorMissingWorkflow), System.Environment.NewLine, "Dentist_Order_List_Show");
                        messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorHeaderCaption), requiredWorkflow, MessageBoxEnums.PortalMessageBoxType.ErrorSingleButtonStyle);
                        result = false;
                    }
                    break;
                case PortalClientType.Chat:
                    // Chat needs the chat role together with either the dentist or the lab role,
                    // for example chat plus lab passes; no workflow is checked for this type.
                    result = user.IsChatUser() && (user.IsDentistUser() || user.IsLabUser());
                    if (!result && !isAutoLogin)
                    {
                        messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorHeaderCaption), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorNoChatRIghts), MessageBoxEnums.PortalMessageBoxType.ErrorSingleButtonStyle);
                    }

                    break;
                case PortalClientType.Lab:
                    // Lab needs the lab role and the single workflow "Lab_Order_List_Show".
                    result = user.IsLabUser();

                    if (!result && !isAutoLogin)
                    {
                        messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorHeaderCaption), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorNoLabRights), MessageBoxEnums.PortalMessageBoxType.ErrorSingleButtonStyle);
                    }

                    if (result && (!workflowList.Contains("Lab_Order_List_Show")))
                    {
                        var requiredWorkflow = string.Format("{0}{1}{2}", PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorMissingWorkflow), System.Environment.NewLine, "Lab_Order_List_Show");
                        messageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ErrorHeaderCaption), requiredWorkflow, MessageBoxEnums.PortalMessageBoxType.ErrorSingleButtonStyle);
                        result = false;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Passes straight through to the repository's delegate, so setting it replaces the
        /// callback the repository itself holds.
        /// </summary>
        public Func<UserLoginResult, Task<UserLoginResult>> CheckUserCredentialsAsync
        {
            get
            {
                return repository.CheckUserCredentialsAsync;
            }
            set
            {
                repository.CheckUserCredentialsAsync = value;
            }
        }

        /// <summary>
        /// Needs no session; only the repository null check applies.
        /// </summary>
        public virtual async Task<GetDateTimeResult> GetDateTimeAsync()
        {
            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            return await repository.GetDateTimeAsync();
        }

        /// <summary>
        /// Collects identity values in the fixed parameter order the repository expects and logs
        /// the workstation in for chat. The plugin version here is always AssemblyVersion, unlike
        /// the portal client login below.
        /// </summary>
        public virtual async Task<WorkstationLoginResult> WorkstationLoginChatAsync()
        {
            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            var webserviceVersion = getWebserviceVersion();

            var applicationName = getApplicationName();

            var applicationVersion = getApplicationVersion();

            var donglSerialNumber = getDongleSerialNumber();

            var acquisitionUnitType = getAcquisitionUnitType();

            var cpuId = SystemHelper.GetCpuId();

            var systemHardDiskSerialNumber = SystemHelper.GetSystemHardDiskSerialNumber();

            var macAdress = SystemHelper.GetMacAddress();

            var acquisitionUnitName = getAcquisitionUnitName();

            var acquisitionUnitSerialNumber = getAcquisitionUnitSerialNumber();

            var plugInAssemblyName = runtimeData.AssemblyName;
            var plugInAssemblyVersion = runtimeData.AssemblyVersion;

            // The null-conditional chain yields null for each hardware field when ControlData,
            // ComConfigurationInfo or SystemInfo is missing, and the nulls are sent as they are.
            var hwInfoVendor = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoVendor;
            var hwInfoName = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoName;
            var hwInfoVersion = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoVersion;
            var hwInfoIdentifyingNumber = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoIdentifyingNumber;

            var result = await repository.WorkstationLoginChatAsync(webserviceVersion, applicationName, applicationVersion, donglSerialNumber, acquisitionUnitType, cpuId, systemHardDiskSerialNumber, macAdress, acquisitionUnitName, acquisitionUnitSerialNumber, plugInAssemblyName, plugInAssemblyVersion, hwInfoVendor, hwInfoName, hwInfoVersion, hwInfoIdentifyingNumber);

            // Only an Allowed result replaces the stored session id; a denied attempt leaves any
            // earlier id in place.
            if (result.Status == WorkstationLoginResultCode.Allowed)
            {
                runtimeData.SessionId = result.SessionId;
            }

            return result;
        }

        /// <summary>
        /// Same identity collection as the chat login; notifyUserOnNegativeResult is forwarded so
        /// the repository decides whether the user is told about a negative result.
        /// </summary>
        public virtual async Task<WorkstationLoginResult> WorkstationLoginPortalClientAsync(bool notifyUserOnNegativeResult = true)
        {
            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            var webserviceVersion = getWebserviceVersion();

            var applicationName = getApplicationName();

            var applicationVersion = getApplicationVersion();

            var donglSerialNumber = getDongleSerialNumber();

            var acquisitionUnitType = getAcquisitionUnitType();

            var cpuId = SystemHelper.GetCpuId();

            var systemHardDiskSerialNumber = SystemHelper.GetSystemHardDiskSerialNumber();

            var macAdress = SystemHelper.GetMacAddress();

            var acquisitionUnitName = getAcquisitionUnitName();

            var acquisitionUnitSerialNumber = getAcquisitionUnitSerialNumber();

            var plugInAssemblyName = runtimeData.AssemblyName;
            // Prefers the plugin version currently in use and falls back to the assembly version
            // when it is null.
            var plugInAssemblyVersion = runtimeData.CurrentlyUsedPluginVersion ?? runtimeData.AssemblyVersion;
            var hwInfoVendor = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoVendor;
            var hwInfoName = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoName;
            var hwInfoVersion = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoVersion;
            var hwInfoIdentifyingNumber = runtimeData.ControlData?.ComConfigurationInfo?.SystemInfo?.HwInfoIdentifyingNumber;

            var result = await repository.WorkstationLoginPortalClientAsync(webserviceVersion, applicationName, applicationVersion, donglSerialNumber, acquisitionUnitType, cpuId, systemHardDiskSerialNumber, macAdress, acquisitionUnitName, acquisitionUnitSerialNumber, plugInAssemblyName, plugInAssemblyVersion, hwInfoVendor, hwInfoName, hwInfoVersion, hwInfoIdentifyingNumber, notifyUserOnNegativeResult);

            if (result.Status == WorkstationLoginResultCode.Allowed)
            {
                runtimeData.SessionId = result.SessionId;
            }

            return result;
        }

        public virtual async Task<WorkstationLogoutResult> WorkstationLogoutAsync()
        {
            // The session check runs before the repository check, so with no session and no
            // repository the caller gets SessionException. The stored SessionId is not cleared by
            // this method.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            return await repository.WorkstationLogoutAsync(runtimeData.SessionId);
        }

        /// <summary>
        /// Validates session, repository, user name and encrypted password in that order, then logs
        /// in against the session and base address. Only an Allowed status goes through the role
        /// and workflow check; any other status is returned unchanged.
        /// </summary>
        public virtual async Task<UserLoginResult> CryptedUserLoginAsync(string username, string cryptedPassword, PortalClientType clientType, bool isAutoLogin = false)
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentException("username is null or empty");
            }

            if (string.IsNullOrEmpty(cryptedPassword))
            {
                throw new ArgumentException("cryptedPassword is null or empty");
            }

            var result = await repository.CryptedUserLoginAsync(runtimeData.SessionId, baseAddress, username, cryptedPassword);

            if (result.Status == UserLoginResultCode.Allowed)
            {
                if (checkRolesAndWorkflowsForPortalClientType(result.User, result.UserWorkflows, clientType, isAutoLogin))
                {
                    // On success the user, workflows and role are copied into runtime data, and
                    // the role also seeds UserRoleFilter.
                    runtimeData.User = result.User;
                    runtimeData.UserWorkflows = result.UserWorkflows;
                    runtimeData.UserRole = result.UserRole;
                    runtimeData.UserRoleFilter = result.UserRole;
                }
                else
                {
                    // A failed role check turns the result into Denied and leaves runtime data
                    // untouched, though the returned object still carries the server's user data.
                    result.Status = UserLoginResultCode.Denied;
                }
            }

            return result;
        }

        /// <summary>
        /// Requires a session; runtimeData.User and the workflows are not cleared by this method.
        /// </summary>
        public virtual async Task<UserLogoutResult> UserLogoutAsync()
        {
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
        /// Without an argument the session culture is set to "en-US".
        /// </summary>
        public virtual async Task<SetSessionCultureResult> SetSessionCultureAsync(string cultureCode = "en-US")
        {
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            return await repository.SetSessionCultureAsync(runtimeData.SessionId, cultureCode);
        }

        public virtual async Task<AddLogEntryResult> AddLogEntryAsync(LogType logType, string code, string message, string data, string dataFormat, System.DateTime timestamp)
        {
            // Read before the repository check and not validated, so an empty session id is
            // forwarded as is.
            var sessionId = runtimeData.SessionId;

            if (repository == null)
            {
                throw new RepositoryException("authentication");
            }

            return await repository.AddLogEntryAsync(sessionId, logType, code, message, data, dataFormat, timestamp);
        }
    }
}
