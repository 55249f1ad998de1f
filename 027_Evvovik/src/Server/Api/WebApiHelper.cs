/*
 * Wraps a REST server's HTTP API in static methods that callers use synchronously. Each public
 * method starts an async helper through Task.Run and blocks on its Result. The base address is
 * found once by GetServerRequestUri, which queries a root address built from ServerIpAddress,
 * ServerPort, a fixed name and the "api" prefix, then caches the "self" link of the first plugin
 * in RequestUri. Registration, unregistration, deletion, service and tenant lookups all use that
 * cached address. Each helper that sends a request builds its own HttpClient with the proxy
 * disabled and records the outcome in the shared static LastError and, for most calls,
 * LastResponseMessage, which callers read after a false, null or default return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using Evvovik.Plugin.Discovery;
using Evvovik.Server.Api.Dto;

/// <summary>
///  Api Web Helper
/// </summary>
namespace Evvovik.Server.Api
{
    public class WebApiHelper
    {
        /// <summary>
        /// Appended as the last path segment of the discovery address.
        /// </summary>
        private const string RoutePrefix = "api";

        /// <summary>
        /// Cache of the discovered base address; once it is non-empty, GetServerRequestUri returns
        /// it without a network call, and only that method sets it, so later changes to
        /// ServerIpAddress or ServerPort do not alter it.
        /// </summary>
        private static string RequestUri { get; set; }

        /// <summary>
        /// Host part of the discovery address; it must be set, together with ServerPort, before the
        /// first GetServerRequestUri call.
        /// </summary>
        internal static string ServerIpAddress { get; set; }

        /// <summary>
        /// Fixed path segment placed between the port and RoutePrefix in the discovery address.
        /// </summary>
        internal static string ServerName => "sironaserver";

        internal static int ServerPort { get; set; }
        /// <summary>
        /// Holds an empty string after a successful request, the response body after an HTTP error
        /// status, or the exception message after a failure; every call writes the same static
        /// value, so it only describes the most recent request.
        /// </summary>
        public static string LastError { get; private set; }

        /// <summary>
        ///     contains last response if any
        /// </summary>
        public static HttpResponseMessage LastResponseMessage { get; private set; }

        #region static helper methods

        /// <summary>
        /// Register Registry Controller
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public static bool RegisterRegistryController(object dto)
        {
            // Discovery runs first; if it yields nothing, no PUT is sent and the caller gets false
            // with the reason in LastError.
            var requestUri = GetServerRequestUri();
            if (string.IsNullOrEmpty(requestUri))
            {
                LastError = "no server request uri";
                LoggerFactory.Fatal(LastError);
                return false;
            }
            // Task.Run keeps a caller's synchronization context free for the PUT's continuation.
            var taskPutRegisterController = Task.Run(() => PutHttpRequest(requestUri, dto));
            // PutHttpRequest catches only HttpRequestException, so any other fault of the PUT
            // surfaces here from Result wrapped in an AggregateException.
            return taskPutRegisterController.Result;
        }

        /// <summary>
        ///  helper method
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public static T GetAnswerFromServer<T>(string request)
        {
            // The GET runs on a pool thread while this thread blocks; the result is default(T) for
            // a non-success status or for any exception the helper catches.
            var taskGetAnswerFromServer = Task.Run(() =>
            {
                return GetAnswerFromServerWithOwnTask<T>(request);
            });

            return taskGetAnswerFromServer.Result;
        }


        /// <summary>
        /// try to read the header of the evvovik server
        /// </summary>
        /// <param name="request"></param>
        /// <param name="timeout">timeout in ms</param>
        /// <returns></returns>
        public static bool IsServerReachable(string request, int timeout = 5000)
        {
            var res = false;
            try
            {
                // Result wraps task faults in an AggregateException, so the catch below inspects
                // InnerException; a timeout arrives as TaskCanceledException and is only traced,
                // while other errors are logged as fatal.
                res = Task.Run(() => IsEvvovikServerReachable(request, timeout)).Result;
            }
            catch (Exception e)
            {
                if (e.InnerException is TaskCanceledException)
                {
                    LoggerFactory.Trace(e.InnerException.Message);
                    LastError = e.InnerException.Message;
                }
                else
                {
                    LoggerFactory.Fatal("Error = {0},", e);
                    LastError = e.Message;
                }
            }
            return res;
        }

        /// <summary>
        ///    PUT request for any kind of value for a request
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="requestUri"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool PutRequestToServer<T>(string requestUri, T value)
        {
            // Sends value as a JSON PUT to the full address given by the caller, not to the
            // discovered base, and returns true only for a 2xx status.
            var putRequestToServer = Task.Run(() =>
            {
                return PutRequestToServerWithOwnTask(requestUri, value);
            });
            return putRequestToServer.Result;
        }


        /// <summary>
        /// Remove the registry controller from the server
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>  
        public static async Task<bool> UnRegisterRegistryController(string guid)
        {
            var requestUri = GetServerRequestUri();

            var httpClientHandler = new HttpClientHandler { UseProxy = false };
            using (var httpClient = new HttpClient(httpClientHandler))
            {
                // A five-second timeout; when it expires the exception is caught below and the
                // method returns false.
                httpClient.Timeout = new TimeSpan(0, 0, 5);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {
                    // The guid is sent twice, once as the query parameter and once as the JSON
                    // body of the POST.
                    var response = await httpClient.PostAsJsonAsync(string.Format("{0}?guid={1}", requestUri, guid), guid);
                    LastError = response.IsSuccessStatusCode ? string.Empty : ReadResponseText(response);
                    LastResponseMessage = response;
                    return response.IsSuccessStatusCode;
                }
                catch (Exception e)
                {
                    LoggerFactory.Fatal(e);
                    LastError = e.Message;
                }
            }
            // Reached only after an exception, since every completed response returns inside the
            // try.
            return false;
        }

        /// <summary>
        /// unregister the service from the server - so it's over
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        internal static async Task<bool> DeleteService(Guid guid)
        {
            var requestUri = GetServerRequestUri();

            var httpClientHandler = new HttpClientHandler { UseProxy = false };
            using (var httpClient = new HttpClient(httpClientHandler))
            {
                httpClient.Timeout = new TimeSpan(0, 0, 5);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {
                    // Guid formats with its default hyphenated form, so the address ends in
                    // "/?guid=" followed by 32 hex digits in groups separated by hyphens.
                    var response = await httpClient.DeleteAsync(string.Format("{0}/?guid={1}", requestUri, guid));
                    LastError = response.IsSuccessStatusCode ? string.Empty : ReadResponseText(response);
                    LastResponseMessage = response;
                    return response.IsSuccessStatusCode;
                }
                catch (Exception e)
                {
                    LoggerFactory.Fatal(e);
                    LastError = e.Message;
                }
            }
            return false;
        }

        /// <summary>
        ///  get the link of the default tenant of the sidexis app service
        /// </summary>
        /// <param name="sidexisAppService"></param>
        /// <param name="sidexisDefaultTenant"></param>
        /// <returns></returns> 
        public static string GetDefaultTenantFromSidexis(string sidexisAppService, string sidexisDefaultTenant)
        {
            // Returns an empty string rather than null when discovery fails; the private overload
            // below performs the lookup.
            var requestUri = GetServerRequestUri();
            if (string.IsNullOrEmpty(requestUri)) return "";
            var res = GetDefaultTenantFromSidexis(requestUri, sidexisAppService, sidexisDefaultTenant);
            return res;
        }

        /// <summary>
        /// Returns the cached base address if there is one; otherwise it walks the discovery answer
        /// step by step. Each missing piece logs a fatal message, sets LastError and returns null
        /// without caching, so the next call tries discovery again.
        /// </summary>
        public static string GetServerRequestUri()
        {
            if (!string.IsNullOrEmpty(RequestUri)) return RequestUri;

            var requestUri = string.Format("http://{0}:{1}/{2}/{3}/", ServerIpAddress, ServerPort, ServerName,
                RoutePrefix);
            // The discovery answer is read as a ServiceRegisterDto, and only the first entry of
            // its Embedded.Plugins list is used.
            var serverrequestResult = GetAnswerFromServer<ServiceRegisterDto>(requestUri);
            if (serverrequestResult?.Embedded == null)
            {
                LoggerFactory.Fatal("Wrong dto data (Embedded)");
                LastError = "Wrong dto data (Embedded)";
                return null;
            }
            if (serverrequestResult.Embedded.Plugins == null)
            {
                LoggerFactory.Fatal("Wrong dto data (Plugins = null)");
                LastError = "Wrong dto data (Plugins = null)";
                return null;
            }
            var serviceregisterdto =
                serverrequestResult.Embedded.Plugins.FirstOrDefault();
            if (serviceregisterdto == null)
            {
                LoggerFactory.Fatal("Wrong dto data (Plugins)");
                LastError = "Wrong dto data (Plugins)";
                return null;
            }
            // Links itself is dereferenced here without a check; only its Items list is tested for
            // null.
            if (serviceregisterdto.Links.Items == null)
            {
                LoggerFactory.Fatal("Wrong dto data (items = null)");
                LastError = "Wrong dto data (items = null)";
                return null;
            }

            // The match on "self" is exact and case-sensitive; its Href becomes the cached base
            // for every later call.
            var link = serviceregisterdto.Links.Items.FirstOrDefault(s => s.Name == "self"); // should exist
            if (link != null)
            {
                RequestUri = link.Href;
                return link.Href;
            }
            LoggerFactory.Fatal("Wrong dto data (items)");
            LastError = "Wrong dto data (items)";
            return null;
        }


        /// <summary>
        ///  send a request to the server for services
        /// </summary>
        /// <param name="guid">service instance (do not know at the first time )</param>
        /// <param name="registered">filter for registered services</param>
        /// <returns></returns>
        public static IEnumerable<ServiceRegisterDto> GetServices(string guid, bool registered)
        {
            var requestUri = GetServerRequestUri();
            // The filter is added as a query string, and bool formats as "True" or "False", so
            // registered = true yields the base address followed by "?registered=True".
            requestUri += string.Format("?registered={0}", registered);
            var registerdto = GetAnswerFromServer<ServiceRegisterDto>(requestUri);
            // Returns null when the answer has no Embedded or Plugins. A null or empty guid returns all
            // plugins, otherwise only those whose Guid matches exactly.
            return registerdto?.Embedded?.Plugins == null ? null : string.IsNullOrEmpty(guid) ? 
                registerdto.Embedded.Plugins.ToList() : registerdto.Embedded.Plugins.Where(s=>s.Guid.Equals(guid)).ToList();
        }

        /// <summary>
        ///     starter for the task
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="value"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static string RequestScan<T>(string requestUri, T value)
        {
            // PUTs value as JSON and returns the response body deserialized as a string: null for
            // a non-success status, and an empty string when an exception is caught.
            var taskGetAnswerFromServer = Task.Run(() =>
            {
                return RequestScanTask(requestUri, value);
            });

            return taskGetAnswerFromServer.Result;
        }


        /// <summary>
        ///     helper method
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="requestUri"></param>
        /// <returns></returns>
        public static T FileExists<T>(string requestUri)
        {
            // Works the same way as GetAnswerFromServer: a GET whose body is deserialized into T,
            // with default(T) on failure.
            var taskGetAnswerFromServer = Task.Run(() =>
            {
                var res = GetAnswerFromServerWithOwnTask<T>(requestUri);
                return res;
            });

            return taskGetAnswerFromServer.Result;
        }


        /// <summary>
        ///     Request Scan
        /// </summary>
        /// <param name="request"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool GetScan(string request, string fileName)
        {
            // Downloads the body of a GET into fileName and returns false for a non-success
            // status, an empty file name or a caught exception.
            var res = Task.Run(() =>  GetScanTask(request, fileName));
            return res.Result;
        }

        /// <summary>
        /// A null response falls back to LastResponseMessage, which is the most recent response
        /// stored by any call in this class. A non-success status returns false without touching
        /// the file.
        /// </summary>
        public static bool GetHttpResponseMessage(HttpResponseMessage response, string fileName)
        {
            if (response == null) response = LastResponseMessage;
            if (!response.IsSuccessStatusCode) return false;

            var res = Task.Run(() => GetHttpResponseMessageTask(response, fileName));
            return res.Result;

        }
        #endregion
        #region internal helper

        /// <summary>
        /// Only status 200 counts as reachable; another success code such as 204 still returns
        /// false.
        /// </summary>
        static async Task<bool> IsEvvovikServerReachable(string request, int timeout = 5000)
        {
            var httpClientHandler = new HttpClientHandler { UseProxy = false };
            // TickCount is in milliseconds, so dividing by 1000.0 logs seconds; for example, 1234
            // ms is logged as 1.234.
            var sw = Environment.TickCount;
            try
            {
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    httpClient.Timeout = TimeSpan.FromMilliseconds(timeout);
                    var response = await httpClient.GetAsync(request);
                    if (!response.IsSuccessStatusCode)
                    {
                        // On success LastError is left as it was, unlike the other helpers, which
                        // clear it.
                        LastError = ReadResponseText(response);
                    }
                    var dur = Environment.TickCount - sw;
                    LoggerFactory.Debug("{0} s for this request {1}", dur / 1000.0, request);
                    return response.IsSuccessStatusCode && response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (HttpRequestException e)
            {
                // Only HttpRequestException is handled here; a timeout's TaskCanceledException
                // propagates to IsServerReachable, which unwraps it.
                LoggerFactory.Fatal("Error = {0},", e);
                LastError = e.Message;
            }
            return false;
        }


        /// <summary>
        ///     helper method
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="value"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        static async Task<bool> PutRequestToServerWithOwnTask<T>(string requestUri, T value)
        {
            var httpClientHandler = new HttpClientHandler { UseProxy = false };
            var sw = Environment.TickCount;
            using (var httpClient = new HttpClient(httpClientHandler))
            {
                // A five-second limit; a timeout lands in the general catch below and yields
                // false.
                httpClient.Timeout = new TimeSpan(0, 0, 5);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {
                    var response = await httpClient.PutAsJsonAsync(requestUri, value);
                    var dur = Environment.TickCount - sw;
                    LoggerFactory.Debug("{0} s for this request {1}", dur / 1000.0, requestUri);
                    LastError = response.IsSuccessStatusCode ? string.Empty : ReadResponseText(response);
                    LastResponseMessage = response;
                    return response.IsSuccessStatusCode;
                }
                catch (Exception e)
                {
                    LoggerFactory.Fatal(e);
                    LastError = e.Message;
                }
            }
            return false;
        }

        private static string ReadResponseText(HttpResponseMessage response)
        {
            // Reads the whole content as UTF-8, whatever charset the response declares, and blocks
            // on Result; it is used to turn error bodies into LastError.
            var stream = response.Content.ReadAsStreamAsync();
            var sr = new StreamReader(stream.Result, Encoding.UTF8);
            return sr.ReadToEnd();
        }

        private static string GetDefaultTenantFromSidexis(string requestUri, string sidexisAppService,
            string sidexisDefaultTenant)
        {
            // The discovered base address itself is queried here, and its answer is expected to
            // have the same DTO shape as the discovery answer.
            var defaulttenantdtos =
                GetAnswerFromServer<ServiceRegisterDto>(requestUri);

            var res = GetSidexisDefaultTenant(defaulttenantdtos, sidexisAppService, sidexisDefaultTenant);
            return res != null ? res.Href : string.Empty;
        }

        /// <summary>
        /// Walks three levels: first the plugin whose Guid equals the app service id (an ordinal,
        /// case-sensitive string comparison), then that plugin's first link not named "self", then
        /// the child item of that link whose Name equals the tenant. For links "self" and
        /// "tenants", the "tenants" items are searched; a missing level gives null.
        /// </summary>
        private static Link GetSidexisDefaultTenant(ServiceRegisterDto serverRequestResult, string sidexisAppService, string sidexisDefaultTenant)
        {
            if (serverRequestResult == null || serverRequestResult.Embedded == null || serverRequestResult.Embedded.Plugins == null) return null;
            var service = serverRequestResult.Embedded.Plugins.FirstOrDefault(s => s.Guid == sidexisAppService);
            if (service == null) return null;
            // If several links other than "self" exist, only the first in list order is searched
            // for the tenant.
            var link = service.Links.Items.FirstOrDefault(n => !n.Name.Equals("self"));
            if (link == null) return null;
            var tenant = link.Items.FirstOrDefault(g => g.Name.Equals(sidexisDefaultTenant));
            return tenant;
        }



        /// <summary>
        ///     helper method
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        private static async Task<T> GetAnswerFromServerWithOwnTask<T>(string request)
        {
            // Allows ten seconds for the GET; a timeout or any other exception ends in one of the
            // catches below and in default(T).
            var sw = Environment.TickCount;
            var httpClientHandler = new HttpClientHandler { UseProxy = false };
            HttpResponseMessage response;
            using (var httpClient = new HttpClient(httpClientHandler))
            {
                try
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(10);
                    response = await httpClient.GetAsync(request);

                    LastError = response.IsSuccessStatusCode ? string.Empty : ReadResponseText(response);
                    LastResponseMessage = response;

                    var dur = Environment.TickCount - sw;
                    LoggerFactory.Debug("{0} s for this request {1}", dur / 1000.0, request);

                    // The body is deserialized by the media-type formatters only when the status
                    // is a success; otherwise default(T) is returned.
                    return GetHttpResponseMessage<T>(response);
                }
                catch (HttpRequestException e)
                {
                    LoggerFactory.Fatal("Error = {0}, request={1},", e, request);
                    LastError = e.Message;
                }
                catch (Exception e)
                {
                    // Also receives timeouts and deserialization errors, which ReadAsAsync raises
                    // through Result wrapped in an AggregateException.
                    LoggerFactory.Fatal("Error = {0}, request={1},", e, request);
                    LastError = e.Message;
                }
            }
            return default(T);
        }

        /// <summary>
        ///  Helper method
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="dto"></param>
        /// <returns></returns>
        static async Task<bool> PutHttpRequest(string requestUri, object dto)
        {
            // No Timeout is set on this client, so HttpClient's default of 100 seconds applies to
            // the registration PUT.
            var httpClientHandler = new HttpClientHandler { UseProxy = false };
            using (var httpClient = new HttpClient(httpClientHandler))
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                HttpResponseMessage response = null;
                try
                {
                    response = await httpClient.PutAsJsonAsync(requestUri, dto);
                    LastError = response.IsSuccessStatusCode ? string.Empty : ReadResponseText(response);
                    LastResponseMessage = response;
                    return response.IsSuccessStatusCode;
                }
                catch (HttpRequestException e)
                {
                    if (response != null)
                    {
                        foreach (var header in response.Headers)
                        {
                            LoggerFactory.Fatal("Error = {0},", header.Value.First());
                        }
                    }
                    else
                    {
                        LoggerFactory.Fatal(e);
                    }

                    LastError = e.Message;
                }
            }
            return false;
        }

        /// <summary>
        ///     starter for the task
        /// </summary>
        /// <param name="requestUri"></param>
        /// <param name="value"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private static async Task<string> RequestScanTask<T>(string requestUri, T value)
        {
            // Same request setup as PutRequestToServerWithOwnTask, but the response body is
            // returned instead of a flag.
            var httpClientHandler = new HttpClientHandler { UseProxy = false };
            var sw = Environment.TickCount;
            using (var httpClient = new HttpClient(httpClientHandler))
            {
                httpClient.Timeout = new TimeSpan(0, 0, 5);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                try
                {
                    var response = await httpClient.PutAsJsonAsync(requestUri, value);
                    var dur = Environment.TickCount - sw;
                    LoggerFactory.Debug("{0} s for this request {1}", dur / 1000.0, requestUri);
                    LastError = response.IsSuccessStatusCode ? string.Empty : ReadResponseText(response);
                    LastResponseMessage = response;

                    // Deserializes the success body as a string; a non-success status gives null.
                    return GetHttpResponseMessage<string>(response);
                }
                catch (Exception e)
                {
                    LoggerFactory.Fatal(e);
                    LastError = e.Message;
                }
            }
            // Reached only after an exception, which is the only case where the result is an empty
            // string rather than null.
            return string.Empty;
        }




        /// <summary>
        /// Buffers the whole body in one array sized by the stream's Length, then writes it to the
        /// file in a single call.
        /// </summary>
        private static async Task<bool> GetHttpResponseMessageTask(HttpResponseMessage response, string fileName)
        {

            var stream = await response.Content.ReadAsStreamAsync();
            using (stream)
            {
                var data = new byte[stream.Length];
                var count = await stream.ReadAsync(data, 0, (int)stream.Length);
                // If one ReadAsync does not return every byte, the method returns false and no
                // file is created.
                if (count != stream.Length) return false;
                // File.Create replaces any existing file at that path; the buffer size equals the
                // body length.
                using (var fileStream = File.Create(fileName, (int)stream.Length))
                {
                    fileStream.Write(data, 0, count);
                }
            }
            return true;
        }


        /// <summary>
        ///     Request Scan
        /// </summary>
        /// <param name="request"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static async Task<bool> GetScanTask(string request, string fileName)
        {
            var httpClientHandler = new HttpClientHandler { UseProxy = false };
            var sw = Environment.TickCount;
            using (var httpClient = new HttpClient(httpClientHandler))
            {
                try
                {
                    // Ten-second limit for the download request.
                    httpClient.Timeout = TimeSpan.FromSeconds(10);
                    var response = await httpClient.GetAsync(request);

                    LastError = response.IsSuccessStatusCode ? string.Empty : ReadResponseText(response);
                    LastResponseMessage = response;

                    var dur = Environment.TickCount - sw;
                    LoggerFactory.Debug("{0} s for this request {1}", dur / 1000.0, request);

                    // The file name is checked only after the request has been sent; an empty name
                    // returns false and overwrites LastError with "No file name!".
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // Passes this response explicitly, so the LastResponseMessage fallback is
                        // not used; the write blocks this pool thread on another Task.Run.
                        return GetHttpResponseMessage(response, fileName);
                    }
                    LastError = "No file name!";
                }
                catch (HttpRequestException e)
                {
                    LoggerFactory.Fatal("Error = {0},", e);
                    LastError = e.Message;
                }
                catch (Exception e)
                {
                    LoggerFactory.Fatal("Error = {0},", e);
                    LastError = e.Message;
                }
            }
            return false;

        }

        /// <summary>
        /// The shared deserialization step for GetAnswerFromServerWithOwnTask and RequestScanTask;
        /// it blocks on ReadAsAsync and returns default(T) for any non-success status.
        /// </summary>
        private static T GetHttpResponseMessage<T>(HttpResponseMessage response)
        {

            if (!response.IsSuccessStatusCode) return default(T);
            var answerfromServer = response.Content.ReadAsAsync<T>();
            return answerfromServer.Result;

        }
        #endregion
    }
}
