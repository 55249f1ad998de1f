/*
 * Declares the WCF contract for the customer front end: order lists by user type, registration of
 * avatar, signature and certificate files, additional order information templates, the customer
 * record, connected purchasers and disabling the customer. Each operation takes the session first,
 * and most take nothing that names the customer. Operation names are the method names, so renaming
 * one changes the contract clients call.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Evvovik.DentalPortal.Server.Interface;
namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// Customer front-end contract; no file held it. Its operations are those that SiICustomerFEServiceProxy forwards.
    /// </summary>
    [ServiceContract]
    public interface SiICustomerFE
    {
        /// <summary>
        /// Takes no paging, ordering or filters, only the count flag and the wsUserType.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatCustomerFEOrderListResult GetFlatOrders(System.Guid sessionId, bool onlyTotalCount, Evvovik.DentalPortal.Server.Interface.wsUserType userType);

        /// <summary>
        /// Pages by startIndex and range instead of pageIndex and resultsPerPage, and takes
        /// sortDirection as a plain string instead of wsSortDirection.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetFlatCustomerFEOrderListResult GetFlatOrdersForRange(System.Guid sessionId, bool onlyTotalCount, int startIndex, int range, string orderBy, string sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> filters, Evvovik.DentalPortal.Server.Interface.wsUserType userType);

        /// <summary>
        /// Carries only file metadata (name, path, size, date, checksum) and no content;
        /// AddSignatureFile and AddCertificateFile take the same arguments and return the same
        /// result type.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsAddFileResult AddAvatarFile(System.Guid sessionId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum);

        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetAdditionalOrderInformationTemplateListResult GetAdditionalOrderInformationTemplateList(System.Guid sessionId);

        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetAdditionalOrderInformationTemplateResult GetAdditionalOrderInformationTemplate(System.Guid sessionId, System.Guid templateUid);

        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsAddFileResult AddSignatureFile(System.Guid sessionId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum);

        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSaveAdditionalOrderInformationTemplateResult SaveAdditionalOrderInformationTemplate(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsAdditionalOrderInformationTemplate template);

        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsDeleteAdditionalOrderInformationTemplateResult DeleteAdditionalOrderInformationTemplate(System.Guid sessionId, System.Guid templateUid);

        /// <summary>
        /// Takes no customer id, only the session, and returns the same result type as
        /// SetCustomerState on SiICustomerAdministration.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSetCustomerStateResult DisableCustomer(System.Guid sessionId);

        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsAddFileResult AddCertificateFile(System.Guid sessionId, string fileName, string filePath, long fileSize, System.DateTime fileDate, string checksum);

        /// <summary>
        /// Positions travel as a string array and are answered with the template save result type.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsSaveAdditionalOrderInformationTemplateResult UpdateAdditionalOrderInformationTemplatePositions(System.Guid sessionId, string[] positions);

        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetCustomerCompleteResult GetCustomer(System.Guid sessionId);

        /// <summary>
        /// Paged, ordered and filtered with the argument order of the administration lists.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsGetConnectedPurchaserListResult GetConnectedPurchasersForContractor(System.Guid sessionId, bool onlyTotalCount, int pageIndex, int resultsPerPage, string orderBy, Evvovik.DentalPortal.Server.Interface.wsSortDirection sortDirection, System.Collections.Generic.List<Evvovik.DentalPortal.Server.Interface.wsWhereFilter> whereFilter);

        /// <summary>
        /// Removes by dentistId and answers with the favorite-labs removal result type.
        /// </summary>
        [OperationContract]
        Evvovik.DentalPortal.Server.Interface.wsRemoveFavoriteLabsResult RemoveContractorFromPurchaserFavorites(System.Guid sessionId, System.Guid dentistId);
    }
}
