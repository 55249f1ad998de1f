/*
 * Fetches a company (customer) record from an HTTP endpoint, maps the deserialized payload to
 * GetCompanyResult with AutoMapper, and reports the outcome through IMessageHandler. Both methods
 * build a dictionary of query values and call the inherited getAsync. Each starts from an unknown
 * status, deserializes and maps the body when content exists, then picks a handler call from the
 * HTTP status code combined with the mapped status. When no payload is obtained, the first digit
 * of the status code chooses a 4XX or a 5XX technical-problem message. GetCompanyAsync honours a
 * cancellation token; GetCompanyByIdAsync takes none.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository.Interface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using System.Net.Http.Formatting;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

namespace Evvovik.PortalClient.DataService.Repository
{
	/// <summary>
	/// Uses getAsync from HttpBaseRepository. The same message handler is passed to the base
	/// constructor and also kept here for reporting results.
	/// </summary>
	public class CompanyRepository : HttpBaseRepository, ICompanyRepository
	{
		private readonly SiICustomerAsync _companyWcfClient;
		/// <summary>
		/// Receives every success, failure and permission report raised by both lookups.
		/// </summary>
		private readonly IMessageHandler messageHandler;

		public CompanyRepository(SiICustomerAsync companyWcfClient, IMessageHandler messageHandler) : base(messageHandler)
		{
			_companyWcfClient = companyWcfClient;
			this.messageHandler = messageHandler;
		}

		/// <summary>
		/// Never returns null. Status stays unknown on cancellation or when no payload is mapped,
		/// so callers must inspect Status rather than rely on exceptions.
		/// </summary>
		public virtual async Task<GetCompanyResult> GetCompanyAsync(Guid sessionId, string baseAddress,
			CancellationToken ct = default(CancellationToken))
		{
			// Checked before the request so an already cancelled call makes no network round trip.
			if (ct.IsCancellationRequested)
			{
				// If the user cancelled the operation return the same result as in a previously failed Service Access.
				return new GetCompanyResult { Status = GetCompanyResultCode.unknown };
			}

			Dictionary<string, string> values = new Dictionary<string, string>
			{
				{ "sessionId", sessionId.ToString() }
			};
			// The path is appended directly to baseAddress, so the base must end with a separator:
			// a base ending in "api/" gives "api/Customer/GetCustomer".
			HttpResponseMessage response = await getAsync(baseAddress + "Customer/GetCustomer", values, ct);

			// Default that is returned unchanged when there is no content or the body deserializes
			// to null.
			var result = new GetCompanyResult { Status = GetCompanyResultCode.unknown }; 

			// Checked again after the request, before the body is read.
			if (ct.IsCancellationRequested)
			{
				// If the user cancelled the operation return the same result as in a previously failed Service Access.
				return new GetCompanyResult { Status = GetCompanyResultCode.unknown };
			}

			if(response.Content != null)
			{
				// ReadAsAsync comes from System.Net.Http.Formatting. Its result may be null, which
				// the following lines handle.
				var customerCompleteResult = await response.Content.ReadAsAsync<Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.GetCustomerCompleteResult>(ct);
				result = customerCompleteResult != null ? AutoMapperWrapper.Mapper.Map<GetCompanyResult>(customerCompleteResult) : result;
				
				// Last cancellation check. It sits before any handler call, so a cancelled lookup
				// never shows or logs a message.
				if (ct.IsCancellationRequested)
				{
					// If the user cancelled the operation return the same result as in a previously failed Service Access.
					return new GetCompanyResult { Status = GetCompanyResultCode.unknown };
				}

				if (customerCompleteResult != null)
				{
					// Reads "no parameters" because only the session is sent. It embeds the
					// result's ToString output.
					var getCompanyDataResultLogText = $"no parameters | result = {result} | ";
					// Only OK paired with GetCompanySuccessful is reported. OK with any other
					// status passes silently.
					if (response.StatusCode == HttpStatusCode.OK)
					{
						if (result.Status == GetCompanyResultCode.GetCompanySuccessful)
						{
							// Called synchronously, unlike the failure handlers, which are
							// awaited.
							messageHandler.HandleResultSuccessful(SiEStringResource.Service_GET_COMPANY, getCompanyDataResultLogText);
						}
					}
					else if(response.StatusCode == HttpStatusCode.InternalServerError)
					{
						// On 500, three statuses each get their own handler call. Any other status
						// is not reported.
						switch (result.Status)
						{
							case GetCompanyResultCode.GetCompanyFailed:
								await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Service_GET_COMPANY, true, true, true, getCompanyDataResultLogText);
								break;
							case GetCompanyResultCode.unknown:
								await messageHandler.HandleResultUnknownAsync(SiEStringResource.Service_GET_COMPANY, true, true, true, getCompanyDataResultLogText);
								break;
							case GetCompanyResultCode.InvalidSession:
								await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_COMPANY, SiEStringResource.Service_COMMON_INTERNAL_PROBLEM, true, true, LogType.Error, true, true, getCompanyDataResultLogText);
								break;
							default:
								break;
						}
					}
					else if (response.StatusCode == HttpStatusCode.Unauthorized)
					{ 
						// On 401, only InsufficientPermission is reported.
						switch (result.Status)
						{
							case GetCompanyResultCode.InsufficientPermission:
								await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Service_GET_COMPANY, true, true, getCompanyDataResultLogText);
								break;
							default:
								break;
						}
					}
					else if (response.StatusCode == HttpStatusCode.BadRequest)
					{
						// On 400, only InvalidCompanyId is reported, and it is reported with the
						// authentication-problem text.
						if (result.Status == GetCompanyResultCode.InvalidCompanyId)
						{
							await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_COMPANY, SiEStringResource.Service_COMMON_TECHNICAL_AUTHENTICATION_PROBLEM, true, true, LogType.Error, true, true, getCompanyDataResultLogText);
						}
					}
				}
				else if (((int)response.StatusCode).ToString().StartsWith("4"))
				{
					// Content existed but deserialized to null, so the numeric code is classified
					// by its first digit: 404 becomes "404" and takes the 4XX message.
					await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_COMPANY, SiEStringResource.Service_COMMON_TECHNICAL_PROBLEM_4XX, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
				else
				{
					// Every code not starting with "4" lands here, including 2xx and 3xx codes,
					// and is reported with the 5XX text.
					await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_COMPANY, SiEStringResource.Service_COMMON_TECHNICAL_PROBLEM_5XX, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}
			else
			{
				// No content at all, classified the same way: 401 takes the 4XX message and 503
				// the 5XX message.
				if (((int)response.StatusCode).ToString().StartsWith("4"))
				{
					await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_COMPANY, SiEStringResource.Service_COMMON_TECHNICAL_PROBLEM_4XX, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
				else
				{
					await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_COMPANY, SiEStringResource.Service_COMMON_TECHNICAL_PROBLEM_5XX, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}

			// May carry an unsuccessful mapped status even after a message was shown.
			return result;
		}

		/// <summary>
		/// Follows the same flow as GetCompanyAsync but adds customerId, has no cancellation checks
		/// and reports under Service_GET_LAB. In the status-specific branches it passes false where
		/// GetCompanyAsync passes true for the trailing boolean arguments. The 4XX/5XX fallback
		/// calls keep the same arguments as GetCompanyAsync.
		/// </summary>
		public virtual async Task<GetCompanyResult> GetCompanyByIdAsync(Guid sessionId, string baseAddress, Guid id)
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				{ "sessionId", sessionId.ToString() },
				{ "customerId", id.ToString() }
			};
			HttpResponseMessage response = await getAsync(baseAddress + "Customer/GetCustomerById", values);
			// Returned unchanged when the content is null or deserializes to null.
			var result = new GetCompanyResult { Status = GetCompanyResultCode.unknown };

			if (response.Content != null)
			{
				var customerCompleteResult = await response.Content.ReadAsAsync<Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.GetCustomerCompleteResult>();
				result = customerCompleteResult != null ? AutoMapperWrapper.Mapper.Map<GetCompanyResult>(customerCompleteResult) : result;
				if (customerCompleteResult != null)
				{
					StringBuilder sb = new StringBuilder();
					// The requested id is logged under the label labId, followed by the mapped
					// result.
					sb.AppendFormat("labId = {0} | ", id);
					sb.AppendFormat("result = {0} | ", result);
					string getLabDataResultLogText = sb.ToString();
					if (response.StatusCode == HttpStatusCode.OK)
					{
						// As in GetCompanyAsync, OK is reported only when the mapped status is
						// GetCompanySuccessful.
						if (result.Status == GetCompanyResultCode.GetCompanySuccessful)
						{
							messageHandler.HandleResultSuccessful(SiEStringResource.Service_GET_LAB, getLabDataResultLogText);
						}
					}
					else if (response.StatusCode == HttpStatusCode.InternalServerError)
					{
						// Same 500 mapping as GetCompanyAsync. Statuses not listed produce no
						// message.
						switch (result.Status)
						{
							case GetCompanyResultCode.GetCompanyFailed:
								await messageHandler.HandleResultUnknownErrorAsync(SiEStringResource.Service_GET_LAB, true, false, false, getLabDataResultLogText);
								break;
							case GetCompanyResultCode.unknown:
								await messageHandler.HandleResultUnknownAsync(SiEStringResource.Service_GET_LAB, true, false, false, getLabDataResultLogText);
								break;
							case GetCompanyResultCode.InvalidSession:
								await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_LAB, SiEStringResource.Service_COMMON_INTERNAL_PROBLEM, true, true, LogType.Error, false, false, getLabDataResultLogText);
								break;
							default:
								break;
						}
					}
					else if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						switch (result.Status)
						{
							case GetCompanyResultCode.InsufficientPermission:
								// Both booleans are false here, while GetCompanyAsync passes true
								// for them.
								await messageHandler.HandleResultInsufficientPermissionAsync(SiEStringResource.Service_GET_LAB, false, false, getLabDataResultLogText);
								break;
							default:
								break;
						}
					}
					else if (response.StatusCode == HttpStatusCode.BadRequest && result.Status == GetCompanyResultCode.InvalidCompanyId)
					{
						// The status check is folded into the condition. The message is the
						// generic technical-problem text, not the authentication text that
						// GetCompanyAsync uses.
						await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_LAB, SiEStringResource.Service_COMMON_TECHNICAL_PROBLEM, true, true, LogType.Error, false, false, getLabDataResultLogText);
					}
				}
				else if (((int)response.StatusCode).ToString().StartsWith("4"))
				{
					await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_LAB, SiEStringResource.Service_COMMON_TECHNICAL_PROBLEM_4XX, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
				else
				{
					await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_LAB, SiEStringResource.Service_COMMON_TECHNICAL_PROBLEM_5XX, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}
			else
			{
				// Same first-digit classification as in GetCompanyAsync: a code such as 400 takes
				// the 4XX text, and every other code takes the 5XX text.
				if (((int)response.StatusCode).ToString().StartsWith("4"))
				{
					await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_LAB, SiEStringResource.Service_COMMON_TECHNICAL_PROBLEM_4XX, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
				else
				{
					await messageHandler.HandleResultFailedAsync(SiEStringResource.Service_GET_LAB, SiEStringResource.Service_COMMON_TECHNICAL_PROBLEM_5XX, true, true, LogType.Error, true, true, "reasonPhrase: " + response.ReasonPhrase);
				}
			}

			return result;
		}
	}
}
