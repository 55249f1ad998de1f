/*
 * Gives callers a typed WCF client for the SiIDashboardApp contract: ClientBase builds the
 * channel, and each method passes its arguments straight to base.Channel and returns the reply.
 * The operations cover order lists and single orders, order accept, decline and comment actions,
 * file download in chunks, thumbnails, user and workstation login and logout, session culture, log
 * entries and push notification registration. WorkstationLogin and WorkstationLoginMobile are the
 * only calls here without a session Guid; every other method sends one as its first argument. A
 * fault on the channel leaves the instance unusable for later calls, and the proxy catches no
 * exceptions.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    /// <summary>
    /// Declares no parameterless constructor, so every instance must be given an endpoint
    /// configuration name, or a binding and an address.
    /// </summary>
    public class SiIDashboardAppServiceProxy : System.ServiceModel.ClientBase<Evvovik.DentalPortal.Server.WebService.SoapService.SiIDashboardApp>, Evvovik.DentalPortal.Server.WebService.SoapService.SiIDashboardApp
    {
        /// <summary>
        /// Uses the named configuration entry for both binding and address.
        /// </summary>
        public SiIDashboardAppServiceProxy(string endpointConfigurationName) : 
        base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Keeps the named entry's binding but replaces the address. The string is parsed as a URI
        /// when the proxy is constructed.
        /// </summary>
        public SiIDashboardAppServiceProxy(string endpointConfigurationName, string remoteAddress) : 
        base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIDashboardAppServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
        base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Builds the endpoint only from the binding and address passed in, with no named
        /// configuration entry.
        /// </summary>
        public SiIDashboardAppServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
        base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// GetDentistListFromOrders and GetLabListFromOrders take only the session and return
        /// mo-prefixed result types, unlike the ws-prefixed results of the customer proxies.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.moGetDentistListFromOrdersResult GetDentistListFromOrders(System.Guid sessionId)
        {
            return base.Channel.GetDentistListFromOrders(sessionId);
        }

        public Evvovik.DentalPortal.Server.Interface.moGetLabListFromOrdersResult GetLabListFromOrders(System.Guid sessionId)
        {
            return base.Channel.GetLabListFromOrders(sessionId);
        }

        /// <summary>
        /// GetOrderListWithFinder and GetOrderListRangeWithFinder share their first nine arguments.
        /// The Range variant adds a List&lt;int&gt; of order numbers as the tenth, sent as given
        /// even when null or empty.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.moGetFlatOrderListResult GetOrderListWithFinder(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString)
        {
            return base.Channel.GetOrderListWithFinder(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString);
        }
        
        public Evvovik.DentalPortal.Server.Interface.moGetFlatOrderListResult GetOrderListRangeWithFinder(System.Guid sessionId, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsOrderState> filterStates, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter, string searchString, System.Collections.Generic.List<int> rangeOfOrderNumbers)
        {
            return base.Channel.GetOrderListRangeWithFinder(sessionId, filterStates, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter, searchString, rangeOfOrderNumbers);
        }
        
        /// <summary>
        /// GetOrder, DeclineOrder and AcceptOrder each name one order by orderId, together with the
        /// session.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.moGetFlatOrderResult GetOrder(System.Guid sessionId, System.Guid orderId)
        {
            return base.Channel.GetOrder(sessionId, orderId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.moDeclineOrderResult DeclineOrder(System.Guid sessionId, System.Guid orderId)
        {
            return base.Channel.DeclineOrder(sessionId, orderId);
        }
        
        public Evvovik.DentalPortal.Server.Interface.moAcceptOrderResult AcceptOrder(System.Guid sessionId, System.Guid orderId)
        {
            return base.Channel.AcceptOrder(sessionId, orderId);
        }
        
        /// <summary>
        /// The comment string is sent unchanged, with no length or content check in the proxy.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.moSaveOrderCommentResult SaveOrderComment(System.Guid sessionId, System.Guid orderId, string comment)
        {
            return base.Channel.SaveOrderComment(sessionId, orderId, comment);
        }

        /// <summary>
        /// Each call asks for one piece of a file, described by offset and chunkLength, plus the
        /// required wsFileType. The proxy keeps no download position, so the caller supplies each
        /// offset and decides when to stop.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsDownloadFileChunkResult DownloadFileChunk(System.Guid sessionId, System.Guid fileId, Evvovik.DentalPortal.Server.Interface.wsFileType requiredFileType, long offset, long chunkLength)
        {
            return base.Channel.DownloadFileChunk(sessionId, fileId, requiredFileType, offset, chunkLength);
        }
        
        /// <summary>
        /// Takes only the session and the file id. The proxy keeps nothing that links this call to
        /// later DownloadFileChunk calls.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsPrepareDownloadResult PrepareDownload(System.Guid sessionId, System.Guid fileId)
        {
            return base.Channel.PrepareDownload(sessionId, fileId);
        }
        
        /// <summary>
        /// maxThumbWidth and maxThumbHeight are forwarded as ints without range checks, so zero or
        /// negative sizes reach the service unchanged.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetThumbnailPreviewResult GetThumbnailPreview(System.Guid sessionId, System.Guid fileId, int maxThumbWidth, int maxThumbHeight)
        {
            return base.Channel.GetThumbnailPreview(sessionId, fileId, maxThumbWidth, maxThumbHeight);
        }

        /// <summary>
        /// UserLogin itself takes a sessionId, so the caller needs a session Guid before logging a
        /// user in through this proxy. Username and password go out as plain string arguments.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsUserLoginResult UserLogin(System.Guid sessionId, string username, string password)
        {
            return base.Channel.UserLogin(sessionId, username, password);
        }
        
        /// <summary>
        /// Besides the session, sends the apnsToken, the same kind of string passed to
        /// WorkstationLoginMobile and RegisterForApplePushNotification.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsUserLogoutResult UserLogout(System.Guid sessionId, string apnsToken)
        {
            return base.Channel.UserLogout(sessionId, apnsToken);
        }
        
        /// <summary>
        /// Takes eleven string arguments, all positional and of one type. Swapping any two still
        /// compiles but sends version, hardware or assembly values in the wrong slots.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsDashboardWorkstationLoginResult WorkstationLogin(string applicationName, string applicationVersion, string applicationId, string acType, string processorId, string systemHddSerialNumber, string macAddress, string acquisitionUnitName, string acquisitionUnitSerialNumber, string portalClientAssemblyName, string portalClientAssemblyVersion)
        {
            return base.Channel.WorkstationLogin(applicationName, applicationVersion, applicationId, acType, processorId, systemHddSerialNumber, macAddress, acquisitionUnitName, acquisitionUnitSerialNumber, portalClientAssemblyName, portalClientAssemblyVersion);
        }
        
        /// <summary>
        /// Takes fifteen arguments: thirteen strings plus geoLatitude and geoLongitude as doubles,
        /// latitude first. Unlike WorkstationLogin, webserviceVersion comes first here.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsDashboardWorkstationLoginResult WorkstationLoginMobile(string webserviceVersion, string applicationName, string applicationVersion, string udId, string deviceType, string systemName, string systemVersion, string deviceName, string connectionInfo, string apnsToken, string apnsSound, double geoLatitude, double geoLongitude, string deviceCulture, string deviceRegion)
        {
            return base.Channel.WorkstationLoginMobile(webserviceVersion, applicationName, applicationVersion, udId, deviceType, systemName, systemVersion, deviceName, connectionInfo, apnsToken, apnsSound, geoLatitude, geoLongitude, deviceCulture, deviceRegion);
        }
        
        /// <summary>
        /// Sends only the session, unlike UserLogout, which also sends an apnsToken.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsWorkstationLogoutResult WorkstationLogout(System.Guid sessionId)
        {
            return base.Channel.WorkstationLogout(sessionId);
        }
        
        /// <summary>
        /// languageCode and regionCode go out as separate strings. No culture name is built or
        /// checked in the proxy.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsSetSessionCultureResult SetSessionCulture(System.Guid sessionId, string languageCode, string regionCode)
        {
            return base.Channel.SetSessionCulture(sessionId, languageCode, regionCode);
        }

        /// <summary>
        /// The caller supplies the timestamp and it is sent as given. The proxy neither stamps nor
        /// converts it, so its DateTime Kind is whatever the caller set.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsAddLogEntryResult AddLogEntry(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsLogType logType, string code, string message, string data, string dataFormat, System.DateTime timestamp)
        {
            return base.Channel.AddLogEntry(sessionId, logType, code, message, data, dataFormat, timestamp);
        }
        
        /// <summary>
        /// Apple and Android registration share the same shape (session, token, sound) but return
        /// different result types.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.moRegisterForApplePushNotificationResult RegisterForApplePushNotification(System.Guid sessionId, string token, string sound)
        {
            return base.Channel.RegisterForApplePushNotification(sessionId, token, sound);
        }
        
        public Evvovik.DentalPortal.Server.Interface.moRegisterForAndroidPushNotificationResult RegisterForAndroidPushNotification(System.Guid sessionId, string token, string sound)
        {
            return base.Channel.RegisterForAndroidPushNotification(sessionId, token, sound);
        }

        /// <summary>
        /// Returns wsGetUrlResult, a type whose name does not follow the operation name, so callers
        /// must read the reply as that type.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetUrlResult GetKeyList(System.Guid sessionId)
        {
            return base.Channel.GetKeyList(sessionId);
        }
    }
}
