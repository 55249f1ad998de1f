/*
 * Helper methods for a plugin that talks to HTTP services and the local machine. The register and
 * unregister calls reach a base URL that SessionData.IsServer points at either the server or the
 * client endpoint. The registry calls first find a server request URI and cache it in the static
 * RequestUri, then PUT, POST or GET against it. The rest builds per-application data folders,
 * reads and trims a pipe-delimited log file, starts processes, probes endpoints with blocking
 * calls and makes a one-byte checksum. Each HTTP call creates and disposes its own HttpClient with
 * the proxy off and a JSON Accept header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using NLog.Fluent;
using Evvovik.Framework.Plugin.Application;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Framework.Plugin
{
    internal class WebApiHelper
    {
        /// <summary>
        /// Picks the subfolder that CommonAppDataFolder returns under the machine-wide application
        /// data folder.
        /// </summary>
        public enum ApplicationEnum
        {
            Server,
            Launcher,
            Storage
        }

        /// <summary>
        /// One NLog logger named after this class, used by every method here, static and instance
        /// alike.
        /// </summary>
        public static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Cache for the server request URI. GetServerRequestUri fills it on its first successful
        /// lookup and returns it without a request while it is non-empty. It is public and
        /// settable, so callers can preset or clear it.
        /// </summary>
        public static string RequestUri { get; set; }

        /// <summary>
        /// Get The Program Data Folder
        /// </summary>
        /// <param name="applicationEnum"></param>
        /// <returns></returns>
        public static string CommonAppDataFolder(ApplicationEnum applicationEnum)
        {
            // The relative paths hold a backslash, so on Windows each result is nested, for
            // example Server gives CommonApplicationData, then "Evvovik Dental Systems", then
            // "EvvovikServer". The last else only runs for an integer cast to the enum outside its
            // three values.
            var commonaApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string folder;

            if (applicationEnum == ApplicationEnum.Server)
            {
                folder = Path.Combine(commonaApplicationData, @"Evvovik Dental Systems\EvvovikServer");
            }
            else if (applicationEnum == ApplicationEnum.Launcher)
            {
                folder = Path.Combine(commonaApplicationData, @"Evvovik Dental Systems\EvvovikLauncher");
            }
            else if (applicationEnum == ApplicationEnum.Storage)
            {
                folder = Path.Combine(commonaApplicationData, @"Evvovik Dental Systems\EvvovikStorage");
            }
            else
            {
                folder = Path.Combine(commonaApplicationData, @"Evvovik Dental Systems");
            }
            return folder;
        }

        #region WebApi Registering and UnRegistering
        /// <summary>
        /// Sends dto as JSON with a PUT to "api" under the server or client base URL and returns
        /// true for any 2xx status. Exceptions are logged and lead to the Error log and false.
        /// </summary>
        public static async Task<bool> RegisterApiController(object dto)
        {
            WebApiHelper.Logger.Trace("RegisterApiController");
            using (var httpClientHandler = new HttpClientHandler { UseProxy = false })
            {
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    string baseUrl;
                    if (SessionData.IsServer)
                    {
                        baseUrl = string.Format("http://{0}:{1}/{2}/", SessionData.ServerIpAddress, SessionData.ServerPort, SessionData.ApplicationName);
                    }
                    else
                    {
                        baseUrl = string.Format("http://{0}:{1}/{2}/", SessionData.ClientIpAddress, SessionData.ClientPort, SessionData.ApplicationName);
                    }

                    WebApiHelper.Logger.Trace("RegisterApiController {0}", baseUrl);
                    httpClient.BaseAddress = new Uri(baseUrl);
                    // After 15 s the request is cancelled, and the TaskCanceledException lands in
                    // the catch (Exception) branch as "Unknown Error".
                    httpClient.Timeout = new TimeSpan(0, 0, 15);
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    try
                    {
                        var requestUri = string.Format("api");
                        var response = await httpClient.PutAsJsonAsync(requestUri, dto);
                        return (response.IsSuccessStatusCode);
                    }
                    catch (AggregateException ae)
                    {
                        WebApiHelper.Logger.Fatal(ae);
                    }
                    catch (HttpRequestException hre)
                    {
                        WebApiHelper.Logger.Fatal(hre);
                    }
                    catch (Exception)
                    {
                        WebApiHelper.Logger.Fatal("Unknown Error");
                    }
                }
            }
            // Reached only after one of the catch blocks, since a response of any status returns
            // above.
            WebApiHelper.Logger.Error("RegisterApiController");
            return (false);
        }

        /// <summary>
        /// Sends a DELETE to "api/?guid=&lt;guid&gt;" under the same server or client base URL,
        /// with a 5 s limit. Only HttpRequestException and TaskCanceledException are caught here;
        /// any other exception reaches the awaiting caller.
        /// </summary>
        public static async Task<bool> UnRegisterApiController(string guid)
        {
            WebApiHelper.Logger.Trace("UnRegisterApiController {0}", guid);
            using (var httpClientHandler = new HttpClientHandler { UseProxy = false })
            {
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    string baseUrl;
                    if (SessionData.IsServer)
                    {
                        baseUrl = string.Format("http://{0}:{1}/{2}/", SessionData.ServerIpAddress, SessionData.ServerPort, SessionData.ApplicationName);
                    }
                    else
                    {
                        baseUrl = string.Format("http://{0}:{1}/{2}/", SessionData.ClientIpAddress, SessionData.ClientPort, SessionData.ApplicationName);
                    }

                    WebApiHelper.Logger.Trace("UnRegisterApiController {0}", baseUrl);
                    httpClient.BaseAddress = new Uri(baseUrl);
                    httpClient.Timeout = new TimeSpan(0, 0, 5);
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    try
                    {
                        var requestUri = string.Format("api");
                        var response = await httpClient.DeleteAsync(string.Format("{0}/?guid={1}", requestUri, guid));
                        return (response.IsSuccessStatusCode);
                    }
                    catch (HttpRequestException hre)
                    {
                        WebApiHelper.Logger.Fatal(hre);
                    }
                    catch (TaskCanceledException tce)
                    {
                        WebApiHelper.Logger.Fatal(tce);
                    }
                }
            }
            WebApiHelper.Logger.Error("UnRegisterApiController");
            return (false);
        }
        #endregion

        /// <summary>
        /// Returns -1 for null, non-numeric or out-of-range text. An input of "-1" also yields -1,
        /// so callers cannot tell it apart from a failure.
        /// </summary>
        public static int GetIntValue(string value)
        {
            int val;
            return int.TryParse(value, out val) ? val : -1;
        }

        /// <summary>
        /// Runs Evvovik.Terminate.exe from the AppDomain base directory with "-s -r" for a server
        /// or "-l -r" otherwise, and does not wait for it. A missing file is only traced, and a
        /// failed start is logged through the error message rather than through the ignored bool.
        /// </summary>
        public static void Restart(bool isServer)
        {
            var uninstaller = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            var uninstallerFile = Path.Combine(uninstaller, "Evvovik.Terminate.exe");
            if (!File.Exists(uninstallerFile))
            {
                Logger.Trace("Can't find Evvovik.Terminate.exe");
                return;
            }
            string errMessage;
            StartProcess(uninstallerFile, isServer ? "-s -r" : "-l -r", out errMessage);
            if (!string.IsNullOrEmpty(errMessage))
            {
                Logger.Fatal(errMessage);
            }
        }

        /// <summary>
        /// Returns true as soon as the process has started, without waiting for it to exit. Any
        /// exception from building or starting it is caught, and its message goes to errorMsg. On
        /// success errorMsg stays empty.
        /// </summary>
        public static bool StartProcess(string processName, string arguments, out string errorMsg)
        {
            errorMsg = string.Empty;
            try
            {
                // With UseShellExecute false, processName must name an executable file, because no
                // shell file association is used.
                var processStart = new System.Diagnostics.ProcessStartInfo(processName)
                {
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal,
                    UseShellExecute = false,
                    Arguments = arguments
                };
                var workingDir = Path.GetDirectoryName(processName);
                if (workingDir != null)
                {
                    // Setting the working directory to the executable's own folder makes relative
                    // paths in the child resolve there and not in this process's current
                    // directory.
                    processStart.WorkingDirectory = workingDir;
                }
                System.Diagnostics.Process.Start(processStart);
                return (true);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
            }
            return (false);
        }

        /// <summary>
        /// Resolves the request URI, using the cache after the first success, then relies on
        /// PutHttpRequest, which counts only a 200 as success.
        /// </summary>
        public async Task<bool> RegisterRegistryController(object dto)
        {
            WebApiHelper.Logger.Trace("RegisterRegistryController");
            // One retry after 500 ms covers a server that is still starting.
            var requestUri = await GetServerRequestUri();
            if (string.IsNullOrEmpty(requestUri))
            {
                await Task.Delay(500);
                requestUri = await GetServerRequestUri();
            }
            if (string.IsNullOrEmpty(requestUri))
            {
                WebApiHelper.Logger.Error("No Server request (uri)");
                return false;
            }
            // PutHttpRequest is awaited rather than blocked on, so a captured synchronization
            // context stays free for its continuation.
            var result = await PutHttpRequest(requestUri, dto);
            if (result)
            {
                WebApiHelper.Logger.Trace("RegisterRegistryController successful");
                return (true);
            }
            WebApiHelper.Logger.Error("RegisterRegistryController NOT successful");
            return (false);
        }

        /// <summary>
        /// Unlike registration, there is no retry here. The unregister is a POST to
        /// "&lt;uri&gt;?guid=&lt;guid&gt;" with the guid also sent as the JSON body, limited to 5
        /// s.
        /// </summary>
        public async Task<bool> UnRegisterRegistryController(string guid)
        {
            WebApiHelper.Logger.Trace("UnRegisterRegistryController {0}", guid);
            var requestUri = await GetServerRequestUri();
            if (string.IsNullOrEmpty(requestUri))
            {
                WebApiHelper.Logger.Error("No Server request (uri)");
                return false;
            }

            using (var httpClientHandler = new HttpClientHandler { UseProxy = false })
            {
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    httpClient.Timeout = new TimeSpan(0, 0, 5);
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    try
                    {
                        // No BaseAddress is set, so the cached Href is used as an absolute
                        // address.
                        var response = await httpClient.PostAsJsonAsync(string.Format(@"{0}?guid={1}", requestUri, guid), guid);
                        return (response.IsSuccessStatusCode);
                    }
                    catch (HttpRequestException hre)
                    {
                        WebApiHelper.Logger.Fatal(hre);
                    }
                    catch (TaskCanceledException tce)
                    {
                        WebApiHelper.Logger.Fatal(tce);
                    }
                }
            }
            WebApiHelper.Logger.Error("UnRegisterRegistryController NOT successful");
            return (false);
        }
        #region Communication

        #region PutHttpRequest
        /// <summary>
        /// No Timeout is set, so HttpClient's default of 100 seconds applies. A timeout there ends
        /// in the catch (Exception) branch.
        /// </summary>
        private static async Task<bool> PutHttpRequest(string requestUri, object dto)
        {
            WebApiHelper.Logger.Trace("PutHttpRequest");
            using (var httpClientHandler = new HttpClientHandler { UseProxy = false })
            {
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    try
                    {
                        var response = await httpClient.PutAsJsonAsync(requestUri, dto);
                        if (response.IsSuccessStatusCode)
                        {
                            // Other 2xx codes such as 201 or 204 pass IsSuccessStatusCode but
                            // still give false here.
                            return (response.StatusCode == HttpStatusCode.OK);
                        }
                    }
                    catch (HttpRequestException hre)
                    {
                        WebApiHelper.Logger.Fatal(hre);
                    }
                    catch (AggregateException ae)
                    {
                        WebApiHelper.Logger.Fatal(ae);
                    }
                    catch (Exception)
                    {
                        WebApiHelper.Logger.Fatal("Unknown error");
                    }
                }
            }
            WebApiHelper.Logger.Trace("PutHttpRequest NOT successful");
            return (false);
        }
        #endregion

        #endregion

        #region RegistryController

        /// <summary>
        /// Sends a GET to the cached server request URI and returns the matching plugin. A
        /// non-success status or a caught exception gives null; a non-success status is not logged.
        /// </summary>
        public static async Task<ServiceRegisterDto> GetService(string guid)
        {
            var requestUri = await GetServerRequestUri();
            using (var httpClientHandler = new HttpClientHandler { UseProxy = false })
            {
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    httpClient.Timeout = new TimeSpan(0, 0, 5);
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    try
                    {
                        // ConfigureAwait(false) lets the rest of the method, including the
                        // ReadAsAsync continuation, run on a thread-pool thread.
                        var response = await httpClient.GetAsync(requestUri).ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            var serviceList = await response.Content.ReadAsAsync<ServiceRegisterDto>();
                            // Plugins is null-checked, as in GetServerRequestUri. The name
                            // serviceList holds the whole DTO, and the result is the single plugin
                            // whose Guid matches, or null.
                            return (serviceList != null) && (serviceList.Embedded != null) && (serviceList.Embedded.Plugins != null) ? serviceList.Embedded.Plugins.FirstOrDefault(s => s.Guid.Equals(guid)) : null;
                        }
                    }
                    catch (HttpRequestException hre)
                    {
                        WebApiHelper.Logger.Fatal(hre);
                    }
                    catch (TaskCanceledException tce)
                    {
                        WebApiHelper.Logger.Fatal(tce);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reads logfile.log from the Server or Launcher "logs" folder, keeps the last maxLogEntry
        /// accepted entries and returns them sorted, then reversed. A missing file or any exception
        /// gives null, not an empty list.
        /// </summary>
        public static IEnumerable<LogDto> GetLogFileResults(int maxLogEntry, string searchPattern = null)
        {
            IEnumerable<LogDto> results = null;
            var logList = new List<LogDto>();
            var logDto = new LogDto();
            try
            {
                var folder = SessionData.IsServer ? Path.Combine(WebApiHelper.CommonAppDataFolder(WebApiHelper.ApplicationEnum.Server), "logs") : Path.Combine(WebApiHelper.CommonAppDataFolder(WebApiHelper.ApplicationEnum.Launcher), "logs");
                var sourceFile = Path.Combine(folder, "logfile.log");

                if (File.Exists(sourceFile))
                {
                    // The stopwatch is started only after reading, so it times just the trimming,
                    // sorting and copying.
                    var timer = new System.Diagnostics.Stopwatch();
                    using (var sr = new StreamReader(sourceFile, Encoding.UTF8))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            var words = line.Split('|');
                            // Only lines with exactly four fields (date|level|system|description)
                            // are used. A description that contains '|' gives more fields, so that
                            // line is skipped.
                            if (words.Length == 4)
                            {
                                // The search is a case-sensitive substring test on the third field
                                // only; a null or empty pattern keeps every line.
                                if (!string.IsNullOrEmpty(searchPattern) && !words[2].Contains(searchPattern)) continue;

                                var type = logDto.GetTypeForLog(words[1]);
                                // Entries whose level GetTypeForLog maps below 2 are dropped.
                                if (type < 2) continue;

                                // DateTime.Parse uses the current culture. One unparsable date
                                // throws, and the outer catch then discards every entry and
                                // returns null.
                                var date = DateTime.Parse(words[0]);

                                var entry = new LogDto
                                {
                                    Type = type,
                                    Date = date.ToShortDateString() + " " + date.ToLongTimeString(),
                                    System = words[2],
                                    Description = words[3]
                                };
                                logList.Add(entry);
                            }
                        }

                        timer.Start();

                        // Example: with 250 entries and a limit of 100, listLength is 100, so the
                        // first 150 are removed and the last 100 in file order remain. With 50
                        // entries nothing is removed. A limit of 0 clears the list, and a negative
                        // limit makes RemoveRange throw, which gives null.
                        var listLength = Math.Min(logList.Count, maxLogEntry);
                        if (listLength >= maxLogEntry)
                        {
                            logList.RemoveRange(0, logList.Count - maxLogEntry);
                        }
                        // logDto serves as the comparer, so the order comes from its Compare
                        // method; Reverse then flips it.
                        logList.Sort(logDto);
                        logList.Reverse();
                        results = logList.ToList();

                        timer.Stop();
                    }
                    WebApiHelper.Logger.Trace("Time to reverse logfile = {0} ms", timer.ElapsedMilliseconds);
                }
                else
                {
                    WebApiHelper.Logger.Fatal("Can't find log file");
                }
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex);
            }
            return results;
        }

        private static async Task<string> GetServerRequestUri()
        {
            WebApiHelper.Logger.Trace("GetServerRequestUri");
            if (!string.IsNullOrEmpty(RequestUri))
            {
                return (WebApiHelper.RequestUri);
            }

            using (var httpClientHandler = new HttpClientHandler { UseProxy = false })
            {
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    string url = string.Format("http://{0}:{1}/", SessionData.ServerIpAddress, SessionData.ServerPort);
                    httpClient.BaseAddress = new Uri(url);
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    httpClient.Timeout = new TimeSpan(0, 0, 0, 5);

                    try
                    {
                        // GET Method            
                        string requestUri = string.Format("{0}/{1}/", SessionData.ServerName, "api");
                        WebApiHelper.Logger.Trace("GetServerRequestUri {0}", requestUri);
                        var response = await httpClient.GetAsync(requestUri).ConfigureAwait(false);
                        // A non-success status returns null at once, skipping the Fatal log at the
                        // end of the method.
                        if (response.IsSuccessStatusCode == false) return (null);

                        var serviceList = await response.Content.ReadAsAsync<ServiceRegisterDto>();
                        if (serviceList.Embedded == null)
                        {
                            WebApiHelper.Logger.Trace("No embedded data");
                            return null;
                        }
                        if (serviceList.Embedded.Plugins == null)
                        {
                            WebApiHelper.Logger.Trace("No plugin data");
                            return null;
                        }

                        var service = serviceList.Embedded.Plugins.FirstOrDefault();
                        if (service == null)
                        {
                            WebApiHelper.Logger.Trace("No plugin data / count = 0");
                            return null;
                        }

                        if (service.Links.Items == null)
                        {
                            WebApiHelper.Logger.Trace("No plugin items");
                            return null;
                        }

                        // Only the first plugin is searched, and "self" must match exactly, case
                        // included.
                        var link = service.Links.Items.FirstOrDefault(s => s.Name == "self");
                        if (link == null)
                        {
                            WebApiHelper.Logger.Fatal("No plugin items / self");
                            return null;
                        }
                        else
                        {
                            // Caching the Href here makes later calls skip the network. Calls that
                            // start before this assignment each send their own request.
                            RequestUri = link.Href;
                            return link.Href;
                        }
                    }
                    catch (HttpRequestException hre)
                    {
                        WebApiHelper.Logger.Fatal(hre);
                    }
                    catch (AggregateException ae)
                    {
                        WebApiHelper.Logger.Fatal(ae);
                    }
                    catch (Exception e)
                    {
                        if (e.InnerException is TaskCanceledException)
                        {
                            WebApiHelper.Logger.Trace(e.InnerException.Message);
                        }
                        else
                        {
                            WebApiHelper.Logger.Fatal("Error = {0},", e);
                        }
                    }
                }
            }
            WebApiHelper.Logger.Fatal("GetServerRequestUri");
            return (null);
        }

        /// <summary>
        /// Returns true only for a 200 received within timeout milliseconds; 5000 means 5 s.
        /// Nothing is caught here: errors and timeouts reach the caller, who gets them wrapped when
        /// waiting through Result.
        /// </summary>
        private static async Task<bool> IsReachable(string request, int timeout = 5000)
        {
            var beforeTimestamp = Environment.TickCount;

            using (var httpClientHandler = new HttpClientHandler { UseProxy = false })
            {
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    httpClient.Timeout = new TimeSpan(0, 0, 0, 0, timeout);
                    var response = await httpClient.GetAsync(request);
                    if (response.IsSuccessStatusCode)
                    {
                        var travelTime = Environment.TickCount - beforeTimestamp;
                        // The tick difference is in milliseconds, so 1250 is logged as 1.25 s.
                        WebApiHelper.Logger.Debug("{0} s for this request {1}", (travelTime / 1000.0), request);
                        return (response.StatusCode == HttpStatusCode.OK);
                    }
                }
            }
            return (false);
        }

        /// <summary>
        /// Blocks the caller until the probe ends. Task.Run starts IsReachable on the thread pool,
        /// so its awaits do not need the caller's synchronization context while Result blocks.
        /// Result wraps failures in AggregateException, so the inner exception is checked: a
        /// cancellation, which includes a timeout, is a warning, anything else is fatal, and both
        /// return false.
        /// </summary>
        public static bool IsServerReachable(string request, int timeout = 5000)
        {
            bool result = false;
            try
            {
                result = Task.Run(() => IsReachable(request, timeout)).Result;
            }
            catch (Exception ex)
            {
                if (ex.InnerException is TaskCanceledException)
                {
                    WebApiHelper.Logger.Warn(ex.InnerException.Message);
                }
                else
                {
                    WebApiHelper.Logger.Fatal("Error = {0},", ex);
                }
            }
            return (result);
        }

        /// <summary>
        /// Same as IsServerReachable, except that a cancelled or timed-out probe is logged only at
        /// Trace level.
        /// </summary>
        public static bool IsClientReachable(string request, int timeout = 5000)
        {
            bool result = false;
            try
            {
                result = Task.Run(() => IsReachable(request, timeout)).Result;
            }
            catch (Exception ex)
            {
                if (ex.InnerException is TaskCanceledException)
                {
                    WebApiHelper.Logger.Trace(ex.InnerException.Message);
                }
                else
                {
                    WebApiHelper.Logger.Fatal("Error = {0},", ex);
                }
            }
            return (result);
        }

        /// <summary>
        /// Folds the ASCII bytes into an int starting at 7 with current*31+byte; overflow wraps,
        /// since the arithmetic is unchecked. Keeping the low 8 bits and formatting them gives two
        /// uppercase hex digits. Example: "A" gives 7*31+65 = 282, 282 &amp; 0xff = 26, so "1A". An
        /// empty string gives "07", and characters outside ASCII count as '?'.
        /// </summary>
        public static string CalculateChecksum(string dataToCalculate)
        {
            byte[] checkSumBytes = Encoding.ASCII.GetBytes(dataToCalculate);
            var sum = checkSumBytes.Aggregate(7, (current, chData) => (current * 31) + chData);
            sum = sum & 0xff;
            return sum.ToString("X2");
        }
        #endregion
    }
}
