/*
 * Fetches a customer record over HTTP and reports the outcome through the message handler. Each
 * method builds query parameters, calls the inherited getAsync, and starts from a result whose
 * Status is Unknown. If the reply has a non-null body, AutoMapper turns it into GetCompanyResult.
 * The method then picks a handler call from the HTTP status code together with the mapped Status.
 * The result is returned whether or not a failure was reported, so callers must check Status
 * rather than expect an exception for a failed call.
 */
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Communication;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Requests;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.DataService.Repository
{
    public class CompanyRepository : HttpBaseRepository, ICompanyRepository
    {
        private readonly SiICustomerAsync _companyWcfClient;
        /// <summary>
        /// The same handler instance is given to the base constructor; this copy is what both
        /// methods use to report every outcome.
        /// </summary>
        private readonly IMessageHandler messageHandler;

        public CompanyRepository(SiICustomerAsync companyWcfClient, IMessageHandler messageHandler) : base(messageHandler)
        {
            this._companyWcfClient = companyWcfClient;
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Only the session id is sent. baseAddress is joined to the route by plain concatenation,
        /// so it must already end with a '/' separator or the route is glued onto the last path
        /// segment.
        /// </summary>
        public virtual async Task<GetCompanyResult> GetCompanyAsync(System.Guid sessionId, string baseAddress)
        {
            // Guid.ToString() with no format gives the 36-character hyphenated form, which is what
            // goes into the query.
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "sessionId", sessionId.ToString()}
            };

            HttpResponseMessage source = await getAsync(baseAddress + "Customer/GetCustomer", parameters);

            // Starting from Unknown means an empty or null-deserialized reply still comes back
            // with a defined Status.
            GetCompanyResult result = new GetCompanyResult()
            {
                Status = GetCompanyResultCode.Unknown
            };

            // With no content at all, only the numeric HTTP status is left to choose the failure
            // message (see the else branch below).
            if (source.Content != null)
            {
                GetCustomerCompleteResult getCustomerResult = await source.Content.ReadAsAsync<GetCustomerCompleteResult>();
                // When the body deserializes to null the Unknown default is kept.
                result = getCustomerResult != null ? AutoMapperWrapper.Mapper.Map<GetCompanyResult>(getCustomerResult) : result;

                // Detailed messages are raised only for a non-null reply; a null one gets the
                // generic failure below.
                if (getCustomerResult != null)
                {
                    // The result is interpolated through its ToString, so what this text holds
                    // depends on how GetCompanyResult formats itself.
                    string resultInformation = $"no parameters | result = {result} | ";
                    // A 200 reply is reported only when the mapped Status is Successful; a 200
                    // with any other Status raises no message.
                    if (source.StatusCode == HttpStatusCode.OK)
                    {
                        // This handler call is synchronous and is not awaited, unlike the failure
                        // paths.
                        if (result.Status == GetCompanyResultCode.Successful)
                        {
                            this.messageHandler.HandleResultSuccessful(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, resultInformation);
                        }
                    }
                    else if (source.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        // Statuses not listed in this switch pass without any message.
                        switch (result.Status)
                        {
                            case GetCompanyResultCode.UknownError:
                                await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, true, true, true, resultInformation);
                                break;
                            case GetCompanyResultCode.Unknown:
                                await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, true, true, true, resultInformation);
                                break;
                            case GetCompanyResultCode.Failed:
                                await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_GENERALFAILED_01, true, true, LogType.Exception, true, true, resultInformation);
                                break;
                        }
                    }
                    else if (source.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // Under 401, an InvalidRequest status is reported as a failure with the
                        // GENERALFAILED_02 text, the same text a 400 InvalidRequest gets.
                        switch (result.Status)
                        {
                            case GetCompanyResultCode.InvalidSession:
                                await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, true, resultInformation);
                                break;
                            case GetCompanyResultCode.InvalidRequest:
                                await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_GENERALFAILED_02, true, true, LogType.Exception, true, true, resultInformation);
                                break;
                            case GetCompanyResultCode.InsufficientPermission:
                                await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, true, true, resultInformation);
                                break;
                        }
                    }
                    else if (source.StatusCode == HttpStatusCode.BadRequest && result.Status == GetCompanyResultCode.InvalidRequest)
                    {
                        await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_GENERALFAILED_02, true, true, LogType.Exception, true, true, resultInformation);
                    }
                }
                else
                {
                    // The message is chosen by the leading digit of the numeric code. For example,
                    // 404 becomes "404" and starts with "4", so UNKNOWNERROR_03 is used. A 500, or
                    // even a 200 whose body deserialized to null, uses UNKNOWNERROR_04.
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, ((int)source.StatusCode).ToString().StartsWith("4") ? SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_03 : SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_04, true, true, LogType.Exception, true, true, "reasonPhrase: " + source.ReasonPhrase);
                }
            }
            else
            {
                // Same leading-digit test as above, with the reason phrase as the only detail
                // logged because there is no body to describe.
                if (((int)source.StatusCode).ToString().StartsWith("4"))
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_03, true, true, LogType.Exception, true, true, "reasonPhrase: " + source.ReasonPhrase);
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_01, SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_04, true, true, LogType.Exception, true, true, "reasonPhrase: " + source.ReasonPhrase);
                }
            }

            // When a failure is reported, this still returns the Unknown default or the mapped
            // result.
            return result;
        }

        /// <summary>
        /// Same flow as GetCompanyAsync, with customerId added to the query. It uses the BYID
        /// resource keys as the primary message but reuses the GETCOMPANTY fallback texts when the
        /// body is missing.
        /// </summary>
        public virtual async Task<GetCompanyResult> GetCompanyByIdAsync(System.Guid sessionId, string baseAddress, System.Guid id)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "sessionId", sessionId.ToString()},
                { "customerId", id.ToString()}
            };

            HttpResponseMessage source = await getAsync(baseAddress + "Customer/GetCustomerById", parameters);

            GetCompanyResult result = new GetCompanyResult()
            {
                Status = GetCompanyResultCode.Unknown
            };

            if (source.Content != null)
            {
                GetCustomerCompleteResult getCustomerResult = await source.Content.ReadAsAsync<GetCustomerCompleteResult>();
                result = getCustomerResult != null ? AutoMapperWrapper.Mapper.Map<GetCompanyResult>(getCustomerResult) : result;

                if (getCustomerResult != null)
                {
                    // The detail text records the requested id under the "labId" label, followed
                    // by the mapped result.
                    StringBuilder resultInformationBuilder = new StringBuilder();
                    resultInformationBuilder.AppendFormat("labId = {0} | ", id);

                    resultInformationBuilder.AppendFormat("result = {0} | ", result);
                    string resultInformation = resultInformationBuilder.ToString();

                    // As above, a 200 only produces a message when Status is Successful.
                    if (source.StatusCode == HttpStatusCode.OK)
                    {
                        if (result.Status == GetCompanyResultCode.Successful)
                        {
                            this.messageHandler.HandleResultSuccessful(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_UNKNOWNERROR_01, resultInformation);
                        }
                    }
                    else if (source.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        switch (result.Status)
                        {
                            case GetCompanyResultCode.UknownError:
                                // These calls pass true, false, false where GetCompanyAsync passes
                                // true, true, true for the same case, so the handler treats the
                                // two lookups differently.
                                await this.messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_UNKNOWNERROR_01, true, false, false, resultInformation);
                                break;
                            case GetCompanyResultCode.Unknown:
                                await this.messageHandler.HandleResultUnknownAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_UNKNOWNERROR_01, true, false, false, resultInformation);
                                break;
                            case GetCompanyResultCode.Failed:
                                // The general failed text comes from the GETCOMPANTY key set, and
                                // the last two flags are false here.
                                await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_UNKNOWNERROR_01, SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_GENERALFAILED_01, true, true, LogType.Exception, false, false, resultInformation);
                                break;
                        }
                    }
                    else if (source.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // Only two statuses are handled under 401. Unlike GetCompanyAsync, a 401
                        // carrying InvalidRequest raises no message here.
                        switch (result.Status)
                        {
                            case GetCompanyResultCode.InsufficientPermission:
                                await this.messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_UNKNOWNERROR_01, false, false, resultInformation);
                                break;
                            case GetCompanyResultCode.InvalidSession:
                                await this.messageHandler.HandleResultInvalidSessionAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_UNKNOWNERROR_01, false, resultInformation);
                                break;
                        }
                    }
                    else if (source.StatusCode == HttpStatusCode.BadRequest && result.Status == GetCompanyResultCode.InvalidRequest)
                    {
                        // The last two flags are false, matching the other body-present failure
                        // paths in this method.
                        await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_UNKNOWNERROR_01, SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_GENERALFAILED_02, true, true, LogType.Exception, false, false, resultInformation);
                    }
                }
                else
                {
                    // The null-body fallback keeps the all-true flags used by GetCompanyAsync,
                    // unlike the body-present paths of this method.
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_UNKNOWNERROR_01, ((int)source.StatusCode).ToString().StartsWith("4") ? SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_03 : SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_04, true, true, LogType.Exception, true, true, "reasonPhrase: " + source.ReasonPhrase);
                }
            }
            else
            {
                // Same leading-digit test: 4xx codes get UNKNOWNERROR_03, and every other code
                // gets UNKNOWNERROR_04.
                if (((int)source.StatusCode).ToString().StartsWith("4"))
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_UNKNOWNERROR_01, SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_03, true, true, LogType.Exception, true, true, "reasonPhrase: " + source.ReasonPhrase);
                }
                else
                {
                    await this.messageHandler.HandleResultFailedAsync(SiEStringResource.COMPANYREPOSITORY_GETCOMPANTYBYID_UNKNOWNERROR_01, SiEStringResource.COMPANYREPOSITORY_GETCOMPANTY_UNKNOWNERROR_04, true, true, LogType.Exception, true, true, "reasonPhrase: " + source.ReasonPhrase);
                }
            }

            // Returns the mapped result or the Unknown default, whichever was set above.
            return result;
        }
    }
}
