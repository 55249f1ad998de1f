/*
 * Gives callers a typed WCF client for the SiICustomerFE contract, built like the SiICustomer
 * proxy. ClientBase supplies the channel from the chosen endpoint, and each method passes its
 * arguments to base.Channel unchanged and in order, then returns the reply. The operations cover
 * flat order listings, file metadata registration, additional order information templates,
 * customer state and connected purchasers. Nothing is cached or validated here, and exceptions
 * from the channel reach the caller unchanged.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    public class SiICustomerFEServiceProxy : System.ServiceModel.ClientBase<Evvovik.DentalPortal.Server.WebService.SoapService.SiICustomerFE>, Evvovik.DentalPortal.Server.WebService.SoapService.SiICustomerFE
    {
        /// <summary>
        /// With no arguments, ClientBase looks up the single client endpoint configured for
        /// SiICustomerFE, and construction throws if there is none or more than one.
        /// </summary>
        public SiICustomerFEServiceProxy()
        {
        } 

        public SiICustomerFEServiceProxy(string endpointConfigurationName) : 
        base(endpointConfigurationName)
        {
        }

        public SiICustomerFEServiceProxy(string endpointConfigurationName, string remoteAddress) : 
        base(endpointConfigurationName, remoteAddress)
        {
        }
        public SiICustomerFEServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
        base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiICustomerFEServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
        base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Has no paging or sorting arguments. Only onlyTotalCount and userType are sent along with
        /// the session.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetFlatCustomerFEOrderListResult GetFlatOrders(System.Guid sessionId, bool onlyTotalCount, Evvovik.DentalPortal.Server.Interface.wsUserType userType)
        {
            return base.Channel.GetFlatOrders(sessionId, onlyTotalCount, userType);
        }

        /// <summary>
        /// Pages by startIndex and range instead of the pageIndex and resultsPerPage used
        /// elsewhere. sortDirection here is a plain string rather than wsSortDirection, so its
        /// value is not limited to enum members before it is sent.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetFlatCustomerFEOrderListResult GetFlatOrdersForRange(System.Guid sessionId, bool onlyTotalCount, int startIndex, int range, string orderBy, string sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> filters, Evvovik.DentalPortal.Server.Interface.wsUserType userType)
        {
            return base.Channel.GetFlatOrdersForRange(sessionId, onlyTotalCount, startIndex, range, orderBy, sortDirection, filters, userType);
        }

        /// <summary>
        /// AddAvatarFile, AddSignatureFile and AddCertificateFile share one signature and return
        /// wsAddFileResult. They send the file's name, path, size, date and checksum as values,
        /// with no file content.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsAddFileResult AddAvatarFile(System.Guid sessionId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum)
        {
            return base.Channel.AddAvatarFile(sessionId, fileName, filePath, fileSize, fileDate, checksum);
        }

        public Evvovik.DentalPortal.Server.Interface.wsGetAdditionalOrderInformationTemplateListResult GetAdditionalOrderInformationTemplateList(System.Guid sessionId)
        {
            return base.Channel.GetAdditionalOrderInformationTemplateList(sessionId);
        }

        public Evvovik.DentalPortal.Server.Interface.wsGetAdditionalOrderInformationTemplateResult GetAdditionalOrderInformationTemplate(System.Guid sessionId, System.Guid templateUid)
        {
            return base.Channel.GetAdditionalOrderInformationTemplate(sessionId, templateUid);
        }

        public Evvovik.DentalPortal.Server.Interface.wsAddFileResult AddSignatureFile(System.Guid sessionId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum)
        {
            return base.Channel.AddSignatureFile(sessionId, fileName, filePath, fileSize, fileDate, checksum);
        }

        /// <summary>
        /// The whole template object goes out in one call. The proxy neither copies nor checks it
        /// first.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsSaveAdditionalOrderInformationTemplateResult SaveAdditionalOrderInformationTemplate(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsAdditionalOrderInformationTemplate template)
        {
            return base.Channel.SaveAdditionalOrderInformationTemplate(sessionId, template);
        }

        public Evvovik.DentalPortal.Server.Interface.wsDeleteAdditionalOrderInformationTemplateResult DeleteAdditionalOrderInformationTemplate(System.Guid sessionId, System.Guid templateUid)
        {
            return base.Channel.DeleteAdditionalOrderInformationTemplate(sessionId, templateUid);
        }

        /// <summary>
        /// Sends only the session; no customer id is passed.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsSetCustomerStateResult DisableCustomer(System.Guid sessionId)
        {
            return base.Channel.DisableCustomer(sessionId);
        }

        public Evvovik.DentalPortal.Server.Interface.wsAddFileResult AddCertificateFile(System.Guid sessionId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum)
        {
            return base.Channel.AddCertificateFile(sessionId, fileName, filePath, fileSize, fileDate, checksum);
        }

        /// <summary>
        /// The positions array is sent in the caller's order. The reply uses the same result type
        /// as SaveAdditionalOrderInformationTemplate.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsSaveAdditionalOrderInformationTemplateResult UpdateAdditionalOrderInformationTemplatePositions(System.Guid sessionId, string[] positions)
        {
            return base.Channel.UpdateAdditionalOrderInformationTemplatePositions(sessionId, positions);
        }

        public Evvovik.DentalPortal.Server.Interface.wsGetCustomerCompleteResult GetCustomer(System.Guid sessionId)
        {
            return base.Channel.GetCustomer(sessionId);
        }

        /// <summary>
        /// Uses the pageIndex, resultsPerPage and wsSortDirection paging layout, not the startIndex
        /// and range form of GetFlatOrdersForRange.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsGetConnectedPurchaserListResult GetConnectedPurchasersForContractor(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter)
        {
            return base.Channel.GetConnectedPurchasersForContractor(sessionId, onlyTotalCount, pageIndex, resultsPerPage, orderBy, sortDirection, whereFilter);
        }

        /// <summary>
        /// Returns wsRemoveFavoriteLabsResult, the type SiICustomer.RemoveFavoriteLabs returns, but
        /// takes a single dentistId instead of a list.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsRemoveFavoriteLabsResult RemoveContractorFromPurchaserFavorites(System.Guid sessionId, System.Guid dentistId)
        {
            return base.Channel.RemoveContractorFromPurchaserFavorites(sessionId, dentistId);
        }
    }
}
