/*
 * Talks to the update web service over REST with JSON bodies. GetUpdates first logs the
 * workstation in with the dongle serials, sorted license entries and hardware identifiers read via
 * WMI, then uses the returned session id to request the update list. GetDownloadUrl and
 * LogInstallationStarted take that session id back from the caller. Every request goes through
 * RestRequestWithRetry, which retries transport-level failures but not HTTP error codes. The
 * hardware lookups catch their own exceptions, so a failed WMI query does not abort the login.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Evvovik.Connect.Logging.Interfaces;
using Evvovik.Connect.Logging.Frontend.Library;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer;
using Evvovik.Toolbox.Xml;
using RestSharp;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates
{
    public class DataManager : IDataManager, IComponent
    {
        private static readonly IClassLogger Log = LoggerFactory.GetClassLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        private readonly IDongleReader _dongleReader;
        /// <summary>
        /// A single client bound to the base service URI serves all requests, and the relative
        /// paths from CreateRequest are resolved against it.
        /// </summary>
        private readonly RestClient _restClient;

        public DataManager(String dataServiceUri, IDongleReader dongleReader)
        {
            _dongleReader = dongleReader;
            // FollowRedirects makes RestSharp follow HTTP redirects instead of passing the
            // redirect response on to the status checks.
            _restClient = new RestClient(dataServiceUri) {FollowRedirects = true};
        }

        public GetUpdatesResult GetUpdates(string productName, string version, string jsonPayload)
        {
            var dongleSerials = _dongleReader.GetDongleSerials(); 
            // HashSet removes duplicates but keeps no order, hence the explicit Sort. For example,
            // entries 7, 3, 7 become the strings "3", "7".
            var licenseEntries = new HashSet<int>(_dongleReader.GetDongleLicenseEntries()).ToList(); // sorted set without duplicates
            licenseEntries.Sort();
            var licenseEntriesStringList = licenseEntries.ConvertAll(i => i.ToString());
            var loginResult = DoWorkstationLogin(dongleSerials, licenseEntriesStringList);
            // DoWorkstationLogin yields null on BadRequest and may yield null data on other
            // failures. An empty Guid also counts as a failed login, and in every one of these
            // cases the result carries no session id.
            if (loginResult == null || loginResult.SessionId == Guid.Empty)
            {
                Log.Log.Info("WorkstationLogin returned no data, please check if the internet connection is working.");
                return new GetUpdatesResult { ErrorOccured = true };
            }

            var payload = new WsRequestGetUpdates { SessionUid = loginResult.SessionId, DongleSerialNumbers = dongleSerials, SoftwareProduct = new WsSoftwareProduct { Name = productName, Version = version, JsonPayload = jsonPayload } };
            var getUpdatesRequest = CreateRequest("api/v1.0/Updates/GetUpdates", Method.POST);
            getUpdatesRequest.AddBody(payload);

            //added retry for several hours open PC without network connection
            var getUpdatesResponse = RestRequestWithRetry<WsGetUpdateResult>(() => _restClient.Execute<WsGetUpdateResult>(getUpdatesRequest));
            // A Completed response with an HTTP error code still reaches this point. It is caught
            // only when its body does not deserialise into data with a non-null SoftwareUpdates
            // list.
            if (getUpdatesResponse.ResponseStatus == ResponseStatus.Error || getUpdatesResponse.ResponseStatus == ResponseStatus.TimedOut ||
                getUpdatesResponse.Data == null || getUpdatesResponse.Data.SoftwareUpdates == null)
            {
                Log.Log.ErrorFormat("An error occured while getting update list from server: " + getUpdatesResponse.Content);
                // The session id is still returned because the login itself succeeded.
                return new GetUpdatesResult { SessionId = loginResult.SessionId, ErrorOccured = true};
            }
            return new GetUpdatesResult { SessionId = loginResult.SessionId, Updates = getUpdatesResponse.Data.SoftwareUpdates.AsEnumerable(), ErrorOccured = false};
        }


        /// <summary>
        /// Calls func up to numberOfTries times in total, and callerName is filled with the calling
        /// method's name for the logs. Completed, which RestSharp reports for any received HTTP
        /// response including 4xx and 5xx, and None both count as success. Only Error, TimedOut or
        /// Aborted statuses trigger another try.
        /// </summary>
        internal IRestResponse<T> RestRequestWithRetry<T>(Func<IRestResponse<T>> func, int numberOfTries = 3, int waitTimeSeconds = 5, [CallerMemberName] string callerName = "undefined")
        {
            var response = func();
            if (response.ResponseStatus == ResponseStatus.Completed || response.ResponseStatus == ResponseStatus.None)
            {
                return response;
            }
            for (var i = 1; i < numberOfTries; i++)
            {
                Log.Log.WarnFormat(
                    "Retrying REST request. Caller name={0}, numberOfRetries={1}, waitTimeSeconds={2}, response.ErrorException={3}",
                    callerName, numberOfTries, waitTimeSeconds, response.ErrorException);
                response = func();
                if (response.ResponseStatus == ResponseStatus.Completed || response.ResponseStatus == ResponseStatus.None)
                {
                    return response;
                }
                // The pause comes only after a failed retry, not before the first retry. With the
                // defaults, three failures mean three calls and two 5-second waits (10 s), which
                // block the calling thread.
                Task.Delay(TimeSpan.FromSeconds(waitTimeSeconds)).Wait();
            }
            Log.Log.ErrorFormat("RestRequestWithRetry returns without successful result. Caller name={0}, numberOfRetries={1}, waitTimeSeconds={2}, response.ErrorMessage={3}, response.ErrorException={4}",
                callerName, numberOfTries, waitTimeSeconds, response.ErrorMessage, response.ErrorException);
            // The last failed response is returned rather than null, so callers must check its
            // status themselves.
            return response;
        }

        public GetDownloadUrlResult GetDownloadUrl(Guid updateUid, Guid sessionUid)
        {
            var payload = new WsRequestGetDownloadUrl { SessionUid = sessionUid, UpdateUid = updateUid };

            var request = CreateRequest("api/v1.0/Updates/GetDownloadUrl", Method.POST);
            request.AddBody(payload);
            var response = RestRequestWithRetry(() => _restClient.Execute<WsGetDownloadUrlResult>(request));

            // The checks run in this order: BadRequest, then missing data, then Gone. A Gone
            // response whose body does not deserialise is therefore reported as NullData, not
            // AlreadyDelivered.
            if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                Log.Log.ErrorFormat("GetDownloadUrl failed with BadRequest: " + response);
                return new GetDownloadUrlResult {ResultCode = GetDownloadUrlResult.GetDownloadUrlResultCode.Error};
            }

            if (response.Data == null)
            {
                Log.Log.ErrorFormat("GetDownloadUrl returned empty data: " + response.Content);
                return new GetDownloadUrlResult { ResultCode = GetDownloadUrlResult.GetDownloadUrlResultCode.NullData };
            }

            if (response.StatusCode == System.Net.HttpStatusCode.Gone)
            {
                Log.Log.ErrorFormat("GetDownloadUrl returned Http Status GONE for Update.Uid={0}, SessionUid={1}", updateUid, sessionUid);
                return new GetDownloadUrlResult { ResultCode = GetDownloadUrlResult.GetDownloadUrlResultCode.AlreadyDelivered};
            }
            // Any other status that comes with data, not only 200, is treated as a new download
            // address.
            return new GetDownloadUrlResult {ResultCode = GetDownloadUrlResult.GetDownloadUrlResultCode.NewUri, DownloadUri = response.Data.DownloadUri};
        }

        public bool LogInstallationStarted(SoftwareUpdate softwareUpdate, Guid sessionId)
        {
            var logInstallationStarted = new WsRequestInstallationStarted { SessionUid = sessionId, SoftwareUpdateUid = softwareUpdate.Uid};
            var request = CreateRequest("api/v1.0/Updates/InstallationStarted", Method.POST);
            request.AddBody(logInstallationStarted);

            // Only a 200 OK counts as logged. A transport failure that persists through all
            // retries leaves StatusCode at a non-OK value and also returns false.
            var response = RestRequestWithRetry(() => _restClient.Execute<RestResponse>(request));
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return true;
            }
            Log.Log.ErrorFormat("_logInstallationStarted: Server did not return OK for SoftwareUpdateUid={0} and sessionUid={1}", softwareUpdate.Uid, sessionId);
            return false;
        }


        internal WorkstationLoginResult DoWorkstationLogin(List<string> dongleSerials, List<string> licenseEntries)
        {
            var appVersion = GetAppVersion();
            // The login sends the dongle serials, the license codes, this plugin's product version
            // and three hardware identifiers. Each identifier lookup handles its own errors
            // instead of throwing.
            var loginParams = new WsWorkstationLoginData {
                DongleSerialNumbers = dongleSerials,
                ApplicationName = "EvvovikConnectCenterPlugin",
                ApplicationVersion = appVersion,
                HddSerial = GetSystemHardDiskSerialNumber(),
                MacAddress = GetMacAddress(),
                ProcessorId = GetProcessorId(),
                LicenseProductCodes = licenseEntries
            };
            var request = CreateRequest("api/v1.0/Updates/WorkstationLogin", Method.POST);
            request.AddBody(loginParams);
            var response = RestRequestWithRetry(() => _restClient.Execute<WorkstationLoginResult>(request));
            // Only BadRequest is mapped to null here. Other failures pass through as
            // response.Data, which is null when nothing was deserialised; GetUpdates checks for
            // both.
            if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                Log.Log.ErrorFormat("DoWorkstationLogin failed with BadRequest: " + response.Content);
                return null;
            }
            return response.Data;
        }

        internal string GetAppVersion()
        {
            var assembly = Assembly.GetAssembly(typeof(DataManager));
            // Reads the ProductVersion resource of the file this assembly was loaded from, not the
            // assembly version attribute.
            return FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion;
        }

        internal static string GetMacAddress()
        {
            try
            {
                // The query filters adapters by AdapterTypeID 0. Only the first result's
                // MacAddress is used, and an empty string is returned when there is none or when
                // WMI throws.
                var mc = new ManagementObjectSearcher("SELECT MacAddress FROM Win32_NetworkAdapter where AdapterTypeID=0");
                string macAddress;
                if (!WmiHelper.GetFirstItemsPropertyValue(mc.Get(), "MacAddress", out macAddress))
                {
                    macAddress = String.Empty;
                }
                return macAddress;
            }
            catch (Exception e)
            {
                Log.Log.Error("Exception while trying to retrieve MAC address: " + e);
                return "";
            }
        }

        internal static string GetProcessorId()
        {
            var processorId = "";
            try
            {
                var mc = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor");
                // With several processor entries the loop keeps overwriting, so the value of the
                // last one returned wins. No entries, or an exception, leaves the empty string.
                foreach (var managementBaseObject in mc.Get())
                {
                    processorId = (string) managementBaseObject["ProcessorId"];
                }
            }
            catch (Exception e)
            {
                Log.Log.Error("Exception in GetProcessorId " + e);
            }
            return processorId;
        }

        internal static string GetSystemHardDiskSerialNumber()
        {
            // The volume serial from the fallback is the default result and is replaced only when
            // the whole WMI chain below succeeds.
            var diskSerial = GetSystemHddSerialFallback();
            try
            {
                var systemDrive = Environment.ExpandEnvironmentVariables("%SystemDrive%");
                ManagementObject logicalDisk;
                ManagementObject partition;
                ManagementObject diskToPartition;
                ManagementObject physicalMedia;

                if (!string.IsNullOrWhiteSpace(systemDrive))
                {
                    // Backslashes and single quotes are escaped because the drive name is placed
                    // inside a quoted WQL string. For "C:" nothing changes.
                    var escapedSystemDrive = systemDrive.Replace("\\", "\\\\").Replace("'", "\\'");
                    var systemDriveQuery = @"SELECT * FROM Win32_LogicalDisk where DriveType=3 and DeviceId='" + escapedSystemDrive + "'";
                    var query = new ManagementObjectSearcher(systemDriveQuery);

                    // Walks from the system logical disk to its partition, then the physical
                    // drive, then its media through WMI associations. The && chain stops at the
                    // first step that finds no related object, which keeps the fallback value.
                    if (WmiHelper.GetFirst(query.Get(), out logicalDisk) &&
                        WmiHelper.GetFirstRelated(logicalDisk, "Win32_DiskPartition", out partition) &&
                        WmiHelper.GetFirstRelated(partition, "Win32_DiskDrive", out diskToPartition) &&
                        WmiHelper.GetFirstRelated(diskToPartition, "Win32_PhysicalMedia", out physicalMedia)
                        )
                    {
                        diskSerial = WmiHelper.GetTrimmedPropertyString(physicalMedia, "SerialNumber");
                    }
                }
            }
            catch (Exception e)
            {
                Log.Log.Error("Exception while retrieving HDD serial number " + e);
            }

            return diskSerial;
        }

        internal static string GetSystemHddSerialFallback()
        {
            var serial = string.Empty;

            try
            {
                // For a system drive of "C:" this yields C:" and, below, the object path
                // win32_logicaldisk.deviceid="C:". The closing quote is appended here and the
                // opening quote in the path literal.
                var systemDrive = Environment.ExpandEnvironmentVariables("%SystemDrive%").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                var systemDisk = new ManagementObject("win32_logicaldisk.deviceid=\"" + systemDrive);
                systemDisk.Get();
                // Get loads the instance. Any failure, including a missing property whose ToString
                // throws, is logged and leaves the empty string.
                serial = systemDisk["VolumeSerialNumber"].ToString();
            }
            catch
            {
                Log.Log.Error("Could not retrieve the serial number of the hdd");
            }

            return serial;
        }

        private RestRequest CreateRequest(string subUri, Method method)
        {
            // The JSON format makes AddBody serialise each payload as JSON.
            return new RestRequest(subUri, method) {RequestFormat = DataFormat.Json};
        }
    }
}
