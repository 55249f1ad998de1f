/*
 * Static helpers that a plugin uses to talk to a host web API over HTTP, plus a few local
 * utilities. Registration and unregistration either go to the local application's "api" endpoint,
 * built from SessionData addresses, or to a registry URI that GetServerRequestUri discovers from
 * the server's plugin list and caches in the shared static RequestUri. RegisterRegistryController,
 * UnRegisterRegistryController and GetService all depend on that discovery step, and every HTTP
 * call builds its own HttpClient with the proxy disabled and JSON as the accepted type. The
 * remaining members compute per-role data folders, restart through an external executable, run
 * blocking reachability checks, compute a one-byte checksum, and read the newest filtered entries
 * of the role's log file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Framework.Plugin
{
    /// <summary>
    /// WebApiHelper
    /// </summary>
    public class WebApiHelper
    {
        /// <summary>
        /// The logger
        /// </summary>
        public static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gets or sets the request URI.
        /// </summary>
        /// <value>The request URI.</value>
        public static string RequestUri { get; set; }

        /// <summary>
        /// The application enum
        /// </summary>
        public enum ApplicationEnum
        {
            /// <summary>
            /// The server
            /// </summary>
            Server,
            /// <summary>
            /// The launcher
            /// </summary>
            Launcher,
            /// <summary>
            /// The storage
            /// </summary>
            Storage
        }

        /// <summary>
        /// Commons the application data folder.
        /// </summary>
        /// <param name="applicationEnum">The application enum.</param>
        /// <returns>System.String.</returns>
        public static string CommonAppDataFolder(ApplicationEnum applicationEnum)
        {
            // CommonApplicationData is the machine-wide folder shared by all users, so all three
            // roles get paths under the same root.
            var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string portPath;
            if (applicationEnum == ApplicationEnum.Server)
            {
                portPath = Path.Combine(path, @"Evvovik Dental Systems\EvvovikServer");
            }
            else
            {
                // Launcher and Storage get their own subfolders; any other value, such as an
                // integer cast to the enum, falls back to the shared parent folder.
                portPath = applicationEnum == ApplicationEnum.Launcher ? Path.Combine(path, @"Evvovik Dental Systems\EvvovikLauncher") : applicationEnum == ApplicationEnum.Storage ? Path.Combine(path, @"Evvovik Dental Systems\EvvovikStorage") : Path.Combine(path, @"Evvovik Dental Systems");
            }
            // Only composes the path; nothing here checks that the folder exists or creates it.
            return portPath;
        }


        /// <summary>
        /// Registers the plugin controller.
        /// </summary>
        /// <param name="dto">The dto.</param>
        public static async Task<bool> RegisterApiController(object dto)
        {
            var handler = new HttpClientHandler();
            Logger.Trace("RegisterApiController");
            // With the proxy off, the request goes straight to the given host and port instead of
            // through a system-configured proxy.
            handler.UseProxy = false;
            using (var client = new HttpClient(handler))
            {
                try
                {
                    string uriStr;
                    if (SessionData.IsServer)
                        uriStr = string.Format("http://{0}:{1}/{2}/", SessionData.ServerIpAddress, SessionData.ServerPort,
                            SessionData.ApplicationName);
                    else
                        uriStr = string.Format("http://{0}:{1}/{2}/", SessionData.ClientIpAddress, SessionData.ClientPort,
                          SessionData.ApplicationName);
                    Logger.Trace("RegisterApiController {0}", uriStr);
                    // The trailing slash in the base address matters: the relative "api" then
                    // resolves to ".../App/api", whereas without it the last segment would be
                    // replaced.
                    client.BaseAddress = new Uri(uriStr);
                    // A 15-second limit; when it elapses HttpClient throws TaskCanceledException,
                    // which lands in the last catch and is logged only as "Unknown Error".
                    client.Timeout = new TimeSpan(0, 0, 15);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var reply = string.Format("api");
                    // Sends the dto as a JSON body in a PUT to the resolved "api" address.
                    var response = await client.PutAsJsonAsync(reply, dto);
                    // Any 2xx status counts as success here, unlike PutHttpRequest, which requires
                    // exactly 200.
                    return response.IsSuccessStatusCode;
                }
                catch (AggregateException allErrorEx)
                {
                    Logger.Fatal(allErrorEx);
                }
                catch (HttpRequestException exception)
                {
                    Logger.Fatal(exception);
                }
                catch (Exception)
                {
                    Logger.Fatal("Unknown Error");
                }
            }
            // Reached only after one of the catches, because every path through the try returns.
            Logger.Error("RegisterApiController");
            return false;
        }

        /// <summary>
        /// Uns the register controller.
        /// </summary>
        /// <param name="guid">The unregister object.</param>
        public static async Task<bool> UnRegisterApiController(string guid)
        {
            var handler = new HttpClientHandler();
            Logger.Trace("UnRegisterApiController {0}", guid);
            handler.UseProxy = false;
            using (var client = new HttpClient(handler))
            {
                try
                {
                    string uriStr;
                    if (SessionData.IsServer)
                        uriStr = string.Format("http://{0}:{1}/{2}/", SessionData.ServerIpAddress, SessionData.ServerPort,
                            SessionData.ApplicationName);
                    else
                        uriStr = string.Format("http://{0}:{1}/{2}/", SessionData.ClientIpAddress, SessionData.ClientPort,
                         SessionData.ApplicationName);
                    Logger.Trace("UnRegisterApiController {0}", uriStr);
                    client.BaseAddress = new Uri(uriStr);
                    // A shorter 5-second limit than registration uses; a timeout surfaces as
                    // TaskCanceledException and is caught below.
                    client.Timeout = new TimeSpan(0, 0, 5);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var reply = string.Format("api");
                    // Resolves to ".../App/api/?guid=<guid>" against the base address; the guid is
                    // inserted as given.
                    var response = await client.DeleteAsync(string.Format("{0}/?guid={1}", reply, guid));
                    return response.IsSuccessStatusCode;
                }
                catch (HttpRequestException exception)
                {
                    Logger.Fatal(exception);
                }
                catch (TaskCanceledException exception)
                {
                    Logger.Fatal(exception);
                }
            }
            // Reached only after a caught HTTP or timeout exception; other exception types, such
            // as a malformed address from new Uri, propagate as a faulted task.
            Logger.Error("UnRegisterApiController");
            return false;
        }

        /// <summary>
        /// Gets the value of the specified string as an int
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns -1 if the string can't be converted to an int</returns>
        public static int GetIntValue(string value)
        {
            var result = 0;
            // For example, "42" gives 42, while "abc", "" or null give -1; a string that parses to
            // -1 returns the same value as a failure.
            if (int.TryParse(value, out result)) return result;
            return -1;
        }

        /// <summary>
        /// Restartes the specified server.
        /// </summary>
        /// <param name="isServer">true if server, false otherwise.</param>
        public static void Restart(bool isServer)
        {
            // ApplicationBase is the running application's base directory, so the helper
            // executable must sit next to the host binaries.
            var startUpPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            var processPath = Path.Combine(startUpPath, "Evvovik.Terminate.exe");
            if (!File.Exists(processPath))
            {
                Logger.Trace("Can't find Evvovik.Terminate.exe");
                return;
            }
            string error;
            // Passes "-s -r" for the server role and "-l -r" otherwise; the boolean result is not
            // used, and the error text alone decides what gets logged.
            StartProcess(processPath, isServer ? "-s -r" : "-l -r", out error);

            if (!string.IsNullOrEmpty(error))
            {
                Logger.Fatal(error);
            }
        }

        /// <summary>
        /// Starts the process.
        /// </summary>
        /// <param name="processName">Name of the process.</param>
        /// <param name="arguments">The arguments.</param>
        /// <param name="errorMsg">The error MSG.</param>
        public static bool StartProcess(string processName, string arguments, out string errorMsg)
        {
            errorMsg = string.Empty;
            try
            {

                // With UseShellExecute false, processName must name an executable file rather than
                // a document or URL.
                var startInfo = new System.Diagnostics.ProcessStartInfo(processName)
                {
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal,
                    UseShellExecute = false,
                    Arguments = arguments
                };
                // Runs the child in its own executable's folder; GetDirectoryName returns null for
                // a root path, in which case the current working directory is inherited.
                var fileName = Path.GetDirectoryName(processName);
                if (fileName != null)
                {
                    startInfo.WorkingDirectory = fileName;
                }
                // Does not wait for the child to exit, so true only means the launch succeeded.
                System.Diagnostics.Process.Start(startInfo);
                return true;
            }
            catch (Exception e)
            {
                // Any launch failure, such as a missing file or denied access, comes back as the
                // message instead of being thrown.
                errorMsg = e.Message;
            }
            return false;
        }

        /// <summary>
        /// Registers the plugin controller.
        /// </summary>
        /// <param name="dto">The dto.</param>
        public async Task<bool> RegisterRegistryController(object dto)
        {
            Logger.Trace("RegisterRegistryController");
            // Returns the cached RequestUri if set; otherwise it queries the server and caches a
            // found URI.
            var serverRequestUri = await GetServerRequestUri();
            if (string.IsNullOrEmpty(serverRequestUri))
            {
                // There is one retry after half a second.
                await Task.Delay(500);
                serverRequestUri = await GetServerRequestUri();
            }
            if (string.IsNullOrEmpty(serverRequestUri))
            {
                Logger.Error("No Server request (uri)");
                return false;
            }
            // PutHttpRequest returns true only for a 200 response, so other 2xx codes count as
            // failure here.
            var result = await PutHttpRequest(serverRequestUri, dto);
            if (result)
            {
                Logger.Trace("RegisterRegistryController successful");
                return true;
            }
            Logger.Error("RegisterRegistryController NOT successful");
            return false;
        }

        /// <summary>
        /// Uns the register registry controller.
        /// </summary>
        /// <param name="guid">The unregister object.</param>
        public async Task<bool> UnRegisterRegistryController(string guid)
        {
            Logger.Trace("UnRegisterRegistryController {0}", guid);
            // Unlike registration, there is no retry when discovery fails.
            var serverRequestUri = await GetServerRequestUri();
            if (string.IsNullOrEmpty(serverRequestUri))
            {
                Logger.Error("No Server request (uri)");
                return false;
            }
            var handler = new HttpClientHandler();
            handler.UseProxy = false;
            using (var client = new HttpClient(handler))
            {
                try
                {
                    // No BaseAddress is set, so the discovered URI must be absolute.
                    client.Timeout = new TimeSpan(0, 0, 5);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // Unregistration is a POST to the registry URI with the guid both in the query
                    // string and as a JSON string body.
                    var response = await client.PostAsJsonAsync(string.Format("{0}?guid={1}", serverRequestUri, guid), guid);
                    return response.IsSuccessStatusCode;
                }
                catch (HttpRequestException exception)
                {
                    Logger.Fatal(exception);
                }
                catch (TaskCanceledException exception)
                {
                    Logger.Fatal(exception);
                }
            }
            Logger.Error("UnRegisterRegistryController NOT successful");
            return false;
        }

        /// <summary>
        /// Determines whether [is server reachable] [the specified request].
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns><c>true</c> if [is server reachable] [the specified request]; otherwise, <c>false</c>.</returns>
        public static bool IsServerReachable(string request, int timeout = 5000)
        {
            // Stays false on any failure, so callers get false for both unreachable hosts and
            // errors.
            var result = false;
            try
            {
                // The async check runs on a thread-pool task and the caller blocks on Result, so
                // the awaits inside IsReachable do not try to resume on the blocked caller's
                // synchronization context.
                result = Task.Run(() => IsReachable(request, timeout)).Result;
            }
            catch (Exception exc)
            {
                // Result wraps failures in AggregateException, so a timeout shows up as an inner
                // TaskCanceledException; it is logged as a warning and every other failure as
                // fatal.
                if (exc.InnerException is TaskCanceledException)
                {
                    Logger.Warn(exc.InnerException.Message);
                }
                else
                {
                    Logger.Fatal("Error = {0},", exc);
                }
            }
            return result;
        }

        /// <summary>
        /// Determines whether the client is reachable.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns><c>true</c> if [is client reachable] [the specified request]; otherwise, <c>false</c>.</returns>
        public static bool IsClientReachable(string request, int timeout = 5000)
        {
            var result = false;
            try
            {
                result = Task.Run(() => IsReachable(request, timeout)).Result;
            }
            catch (Exception exc)
            {
                if (exc.InnerException is TaskCanceledException)
                {
                    // Same as IsServerReachable except that timeouts are logged only at Trace
                    // level.
                    Logger.Trace(exc.InnerException.Message);
                }
                else
                {
                    Logger.Fatal("Error = {0},", exc);
                }
            }
            return result;
        }

        /// <summary>
        /// Calculates the checksum.
        /// </summary>
        /// <param name="dataToCalculate">The data to calculate.</param>
        /// <returns></returns>
        public static string CalculateChecksum(string dataToCalculate)
        {
            // ASCII encoding turns each non-ASCII character into '?' (63), so such characters all
            // hash alike.
            var rawBytes = System.Text.Encoding.ASCII.GetBytes(dataToCalculate);
            // Starts at 7 and folds each byte as current * 31 + byte in unchecked int arithmetic,
            // wrapping on overflow; for "A" (65) this gives 7 * 31 + 65 = 282.
            var hash = rawBytes.Aggregate(7, (current, chData) => current * 31 + chData);
            // Keeps only the low 8 bits, giving 0 to 255 even if the sum went negative; 282 & 0xFF
            // = 26.
            hash = hash & 0xFF;
            // "X2" always yields exactly two uppercase hex digits, so 26 becomes "1A".
            return hash.ToString("X2");
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns>ServiceRegisterDto.</returns>
        public static async Task<ServiceRegisterDto> GetService(string guid)
        {
            ServiceRegisterDto result = null;

            // Shares the discovery and cache with the registry methods, so a cached URI skips the
            // first request.
            var serverRequestUri = await GetServerRequestUri();
            if (string.IsNullOrEmpty(serverRequestUri))
            {
                Logger.Error("No Server request (uri)");
                return result;
            }
            var handler = new HttpClientHandler();
            handler.UseProxy = false;
            using (var client = new HttpClient(handler))
            {
                try
                {
                    client.Timeout = new TimeSpan(0, 0, 5);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // ConfigureAwait(false) lets the rest of the method run on a pool thread
                    // instead of the caller's context.
                    var response = await client.GetAsync(serverRequestUri).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode)
                    {
                        var allPlugins = await response.Content.ReadAsAsync<ServiceRegisterDto>();
                        if ((allPlugins != null) && (allPlugins.Embedded != null) && (allPlugins.Embedded.Plugins != null))
                        {
                            // Equals on strings is ordinal and case-sensitive; no match leaves
                            // result null.
                            result = allPlugins.Embedded.Plugins.FirstOrDefault(s => s.Guid.Equals(guid));
                        }
                    }
                }
                catch (HttpRequestException exception)
                {
                    Logger.Fatal(exception);
                }
                catch (TaskCanceledException exception)
                {
                    Logger.Fatal(exception);
                }
            }
            // Null covers several cases: no registry URI, a non-success status, missing embedded
            // data, no matching guid, or a caught HTTP or timeout exception.
            return result;
        }

        /// <summary>
        /// Gets the log file results.
        /// </summary>
        /// <param name="maxLogEntry">The maximum log entry.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <returns>IEnumerable&lt;LogDto&gt;.</returns>
        public static IEnumerable<LogDto> GetLogFileResults(int maxLogEntry, string searchPattern = null)
        {
            // Stays null on a missing file or any exception, so callers get null rather than an
            // empty sequence.
            IEnumerable<LogDto> result = null;
            var list = new List<LogDto>();
            // This one instance serves both to map level text to a number and as the comparer for
            // the sort below.
            var logDto = new LogDto();

            try
            {
                // Reads the log of whichever role is running, e.g.
                // "<CommonApplicationData>\Evvovik Dental Systems\EvvovikServer\logs\logfile.log".
                var folder = SessionData.IsServer
                    ? Path.Combine(CommonAppDataFolder(ApplicationEnum.Server), "logs")
                    : Path.Combine(CommonAppDataFolder(ApplicationEnum.Launcher), "logs");
                var file = Path.Combine(folder, "logfile.log");


                if (File.Exists(file))
                {
                    var sw = new System.Diagnostics.Stopwatch();
                    using (var sr = new StreamReader(file, System.Text.Encoding.UTF8))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // A usable line has exactly four '|'-separated fields: date, level,
                            // system and description; a line with a '|' in its message or a
                            // continuation line is skipped.
                            var array = line.Split('|');
                            if (array.Length != 4) continue;
                            // The pattern is matched case-sensitively against the system field
                            // only, and a null or empty pattern matches every line.
                            if (!string.IsNullOrEmpty(searchPattern) && !array[2].Contains(searchPattern)) continue;
                            // GetTypeForLog maps the level text in the second field to the numeric
                            // Type stored on each entry.
                            var logType = logDto.GetTypeForLog(array[1]);
                            if (logType < 2) continue;//avoid to show information and debug logs
                            // Parses with the current culture; an unparsable date throws, and the
                            // outer catch then discards the whole result and returns null.
                            var dt = DateTime.Parse(array[0]);
                            var log = new LogDto
                            {
                                Type = logType,
                                Date = dt.ToShortDateString() + " " + dt.ToLongTimeString(),
                                System = array[2],
                                Description = array[3]
                            };
                            list.Add(log);
                        }

                        // The stopwatch times only the trimming, sorting and copying, not the file
                        // read.
                        sw.Start();
                        // loopCount is min(count, max), so the test is true once the list holds at
                        // least maxLogEntry entries.
                        var loopCount = Math.Min(list.Count, maxLogEntry);
                        if (loopCount >= maxLogEntry)
                        {
                            // Drops the oldest lines in file order to keep the last maxLogEntry;
                            // e.g. 120 entries with a maximum of 100 removes the first 20, and a
                            // maximum of 0 removes everything.
                            list.RemoveRange(0, list.Count - maxLogEntry);
                        }
                        // Sorts with logDto as the IComparer, then reverses to get that comparer's
                        // descending order; List.Sort is unstable, so equal entries may change
                        // order.
                        list.Sort(logDto);
                        list.Reverse();
                        result = list.ToList();
                        sw.Stop();
                    }

                    // Logged after the reader is disposed; the elapsed time stays 0 only if the
                    // stopwatch never ran.
                    Logger.Trace("Time to reverse logfile = {0} ms", sw.ElapsedMilliseconds);
                }
                else
                {
                    // A missing file is logged as fatal but still just returns null to the caller.
                    Logger.Fatal("Can't find log file");
                }
            }
            catch (Exception exception)
            {
                Logger.Fatal(exception);
            }
            return result;
        }

        /// <summary>
        /// Puts the HTTP request.
        /// </summary>
        /// <param name="requestUri">The request URI.</param>
        /// <param name="dto">The dto.</param>
        /// <returns></returns>
        private static async Task<bool> PutHttpRequest(string requestUri, object dto)
        {
            Logger.Trace("PutHttpRequest");
            var handler = new HttpClientHandler();
            handler.UseProxy = false;
            using (var client = new HttpClient(handler))
            {
                try
                {
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // requestUri is the absolute registry URI; no timeout is set, so the
                    // HttpClient default applies.
                    var response = await client.PutAsJsonAsync(requestUri, dto);
                    if (response.IsSuccessStatusCode)
                    {
                        // Only 200 counts; other success codes such as 201 or 204 fall through to
                        // false.
                        return response.StatusCode == HttpStatusCode.OK;
                    }
                }
                catch (HttpRequestException exception)
                {
                    Logger.Fatal(exception);
                }
                catch (AggregateException allErrorEx)
                {
                    Logger.Fatal(allErrorEx);
                }
                catch
                {
                    Logger.Fatal("Unknown error");
                }
            }

            // Reached on a non-success status, a success status other than 200, or any caught
            // exception.
            Logger.Trace("PutHttpRequest NOT successful");
            return false;
        }

        /// <summary>
        /// Gets the server request URI.
        /// </summary>
        /// <returns></returns>
        private static async Task<string> GetServerRequestUri()
        {
            Logger.Trace("GetServerRequestUri");
            // Once a non-empty value is cached, it is returned without contacting the server until
            // something assigns the public property again.
            if (!string.IsNullOrEmpty(RequestUri))
                return RequestUri;

            var handler = new HttpClientHandler();
            handler.UseProxy = false;
            using (var client = new HttpClient(handler))
            {
                try
                {
                    // Uses the server address even on a client, since the registry lives on the
                    // server.
                    var uriStr = string.Format("http://{0}:{1}/", SessionData.ServerIpAddress, SessionData.ServerPort);
                    client.BaseAddress = new Uri(uriStr);

                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.Timeout = new TimeSpan(0, 0, 0, 5);

                    var request = string.Format("{0}/{1}/", SessionData.ServerName, "api");
                    Logger.Trace("GetServerRequestUri {0}", request);
                    var response = await client.GetAsync(request).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode)
                    {
                        var allPlugins = await response.Content.ReadAsAsync<ServiceRegisterDto>();
                        if (allPlugins.Embedded == null)
                        {
                            Logger.Trace("No embedded data");
                            return null;
                        }
                        if (allPlugins.Embedded.Plugins == null)
                        {
                            Logger.Trace("No plugin data");
                            return null;
                        }
                        // Only the first plugin entry is used; its link named "self" supplies the
                        // registry URI.
                        var retVal = allPlugins.Embedded.Plugins.FirstOrDefault();
                        if (retVal == null)
                        {
                            Logger.Trace("No plugin data / count = 0");
                            return null;
                        }
                        if (retVal.Links.Items == null)
                        {
                            Logger.Trace("No plugin items");
                            return null;
                        }
                        // The name match is exact and case-sensitive.
                        var href = retVal.Links.Items.FirstOrDefault(s => s.Name == "self");
                        if (href != null)
                        {
                            // Caches the href in the shared static so later calls from any of the
                            // registry methods reuse it.
                            RequestUri = href.Href;
                            return href.Href;
                        }
                        Logger.Fatal("No plugin items / self");
                    }
                    // A non-success status returns null here without the final fatal log below.
                    return null;
                }
                catch (HttpRequestException exception)
                {
                    Logger.Fatal(exception);
                    
                }
                catch (AggregateException allErrorEx)
                {
                    Logger.Fatal(allErrorEx);
                }
                catch (Exception e)
                {
                    // Exceptions whose InnerException is a TaskCanceledException are logged only
                    // at Trace level; all others are logged as fatal.
                    if (e.InnerException is TaskCanceledException)
                    {
                        Logger.Trace(e.InnerException.Message);
                    }
                    else
                    {
                        Logger.Fatal("Error = {0},", e);
                    }
                }
            }
            // Reached only after one of the catches above, since the try returns on every path.
            Logger.Fatal("GetServerRequestUri");
            return null;
        }

        /// <summary>
        /// Determines whether URI is reachable.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        private static async Task<bool> IsReachable(string request, int timeout = 5000)
        {
            // TickCount counts milliseconds, so the difference below is elapsed milliseconds.
            var startGetTime = Environment.TickCount;
            var handler = new HttpClientHandler();
            handler.UseProxy = false;
            using (var httpClient = new HttpClient(handler))
            {
                // timeout is in milliseconds, so the default 5000 gives a 5-second limit.
                httpClient.Timeout = new TimeSpan(0, 0, 0, 0, timeout);
                // Exceptions are not caught here; they reach IsServerReachable or
                // IsClientReachable wrapped by Task.Result.
                var response = await httpClient.GetAsync(request);
                if (response.IsSuccessStatusCode == false) return false;

                // Despite its name, this holds milliseconds; the log divides by 1000, so 1250 ms
                // prints as 1.25.
                var seconds = Environment.TickCount - startGetTime;
                Logger.Debug("{0} s for this request {1}", seconds/1000.0, request);
                // A success status other than 200 still returns false.
                return response.StatusCode == HttpStatusCode.OK;
            }
        }
    }
}
