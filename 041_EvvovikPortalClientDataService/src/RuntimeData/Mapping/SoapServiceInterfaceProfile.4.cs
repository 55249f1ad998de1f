/*
 * Registers the AutoMapper conversions between the portal's web-service and REST transport types
 * and the client's domain model, covering orders, companies, users and result wrappers. All maps
 * are declared once in the constructor and take effect when the profile is added to a mapper
 * configuration. Most pairs are registered in both directions, but the two directions are not
 * mirror images: members renamed or ignored on the way in are often handled differently on the way
 * out. Members not named here are copied by AutoMapper's name-matching conventions, so renaming a
 * property on either side can silently change what gets copied.
 */
namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    using System.Linq;

    using AutoMapper;
    using Evvovik.DentalPortal.Server.Interface;
    using Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.Model.Enum;
    using Evvovik.PortalClient.Domain.Model.OrderStatus;
    using Evvovik.PortalClient.Domain.Model.Results;
    using Evvovik.PortalClient.GlobalUtilities;

    using Order = Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.Order;
    using User = Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.User;
    /// <summary>
    /// Holds no state of its own; its constructor only records map definitions, which the mapper
    /// configuration compiles when it builds the mapper.
    /// </summary>
    public class SoapServiceInterfaceProfile : Profile
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="SoapServiceInterfaceProfile" /> class.
        /// </summary>
        public SoapServiceInterfaceProfile()
        {
            // Relies entirely on name matching, so only members whose names line up between the
            // two types are filled.
            CreateMap<SalesUser, User>();

            #region Order
            // Ignores the log file path and the serialized-string form of the additional entries
            // so that neither is filled from the service object. The structured entries come from
            // the source member spelled AdditonAdditionalOrderInformationEntries, which name
            // matching alone would not pair with the destination.
            CreateMap<wsOrder, Domain.Model.Order>()
                .ForMember(d => d.OrderLogFilePath, opt => opt.Ignore())
                .ForMember(
                    destination => destination.AdditionalOrderInformationEntriesAsSerializedString,
                    opt => opt.Ignore())
                .ForMember(
                    des => des.AdditionalOrderInformationEntries,
                    opt => opt.MapFrom(src => src.AdditonAdditionalOrderInformationEntries));

            // Builds PatientDisplayName by precedence: an anonymized patient always shows "-".
            // Otherwise both names give "LastName, FirstName" (for example "Berg, Anna"), only a
            // last name gives "Berg", and only a first name gives "Anna". A patient whose names
            // are both blank or whitespace gets an empty string. FollowUpOrderNumbers becomes
            // comma-separated text, such as 101 and 102 giving "101, 102", while null becomes an
            // empty string. Receiver fills Contractor.
            CreateMap<Order, Domain.Model.Order>()
                .ForMember(d => d.OrderUploadInfo, opt => opt.Ignore())
                .ForMember(
                    d => d.PatientDisplayName,
                    opt => opt.MapFrom(
                        src => src.Patient.IsAnonymized
                                   ? "-"
                                   : !string.IsNullOrWhiteSpace(src.Patient.FirstName)
                                     && !string.IsNullOrWhiteSpace(src.Patient.LastName)
                                         ? $"{src.Patient.LastName}, {src.Patient.FirstName}"
                                         : !string.IsNullOrWhiteSpace(src.Patient.LastName)
                                           && string.IsNullOrWhiteSpace(src.Patient.FirstName)
                                               ? src.Patient.LastName
                                               : !string.IsNullOrWhiteSpace(src.Patient.FirstName)
                                                 && string.IsNullOrWhiteSpace(src.Patient.LastName)
                                                     ? src.Patient.FirstName
                                                     : string.Empty))
                .ForMember(d => d.PatientInternalId, opt => opt.MapFrom(src => src.Patient.PatientInternalId))
                .ForMember(
                    d => d.FollowUpOrderNumbersAsPlainText,
                    opt => opt.MapFrom(
                        src => src.FollowUpOrderNumbers == null
                                   ? string.Empty
                                   : string.Join(", ", src.FollowUpOrderNumbers)))
                .ForMember(d => d.OriginalOrderUid, opt => opt.MapFrom(src => src.OriginalOrderUid))
                .ForMember(
                    d => d.ResellerName,
                    opt => opt.Ignore())
                .ForMember(d => d.PatientUid, opt => opt.Ignore())
                .ForMember(
                    des => des.Contractor,
                    opt => opt.MapFrom(src => src.Receiver))
                .ForMember(
                    des => des.PurchaserSerialized,
                    opt => opt.Ignore())
                .ForMember(
                    des => des.ContractorSerialized,
                    opt => opt.Ignore())
                .ForMember(
                des => des.AdditionalOrderInformationEntries,
                opt => opt.MapFrom(src => src.AdditonAdditionalOrderInformationEntries));

            // FollowUpOrderNumbers is ignored in this direction, so the comma-joined text produced
            // by the inbound map is never parsed back into a list. Contractor is written to
            // Receiver, and the additional entries go back to the oddly spelled source member.
            CreateMap<Domain.Model.Order, Order>()
                .ForMember(
                    d => d.OriginalOrderUid,
                    opt => opt.MapFrom(src => src.OriginalOrderUid))
                .ForMember(
                    destination => destination.FollowUpOrderNumbers,
                    options => options.Ignore())
                .ForMember(
                    destination => destination.Receiver,
                    opt => opt.MapFrom(src => src.Contractor))
                .ForMember(
                    destination => destination.AdditonAdditionalOrderInformationEntries,
                    opt => opt.MapFrom(src => src.AdditionalOrderInformationEntries));

            // Flattens the purchaser and contractor into their Uid values. Status XML, serial
            // number, original order and follow-up numbers are left unset and must be filled
            // elsewhere if the flat record needs them.
            CreateMap<Domain.Model.Order, FlatPortalClientOrder>()
                .ForMember(
                    destination => destination.OrderStatusXMLSerialized,
                    options => options.Ignore())
                .ForMember(destination => destination.DefaultRestSendToVmsEnabledInProductionLab, options => options.Ignore())
                .ForMember(destination => destination.PatientUid, options => options.Ignore())
                .ForMember(destination => destination.SerialNumber, options => options.Ignore())
                .ForMember(destination => destination.OriginalOrder, options => options.Ignore())
                .ForMember(
                    destination => destination.PurchaserUid,
                    options => options.MapFrom(src => src.Purchaser.Uid))
                .ForMember(
                    destination => destination.ContractorUid,
                    options => options.MapFrom(src => src.Contractor.Uid))
                .ForMember(destination => destination.FollowUpOrderNumbers, options => options.Ignore());
            #endregion

            #region Customer
            // The domain name and state come from CompanyName and CustomerState. Collections and
            // settings that Customer does not carry stay at whatever the destination's constructor
            // sets.
            CreateMap<Customer, Domain.Model.Company>()
                .ForMember(d => d.Users, opt => opt.Ignore())
                .ForMember(d => d.Contractors, opt => opt.Ignore())
                .ForMember(d => d.LabLogo, opt => opt.Ignore())
                .ForMember(d => d.Offerings, opt => opt.Ignore())
                .ForMember(d => d.Services, opt => opt.Ignore())
                .ForMember(d => d.CompanyType, opt => opt.Ignore())
                .ForMember(d => d.Market, opt => opt.Ignore())
                .ForMember(d => d.AutomaticOrderTransfer, opt => opt.Ignore())
                .ForMember(d => d.CompanyState, opt => opt.MapFrom(src => src.CustomerState))
                .ForMember(d => d.Name, opt => opt.MapFrom(src => src.CompanyName));

            // In this direction the customer state is read from the domain member State, not from
            // CompanyState.
            CreateMap<Domain.Model.Company, Customer>()
                .ForMember(d => d.CustomerState, opt => opt.MapFrom(src => src.State))
                .ForMember(d => d.CompanyName, opt => opt.MapFrom(src => src.Name));

            // CustomerComplete carries more than Customer does, so fewer members are ignored here.
            // Contractors, offerings and services are therefore left to name matching.
            CreateMap<CustomerComplete, Domain.Model.Company>()
                .ForMember(d => d.LabLogo, opt => opt.Ignore())
                .ForMember(d => d.Users, opt => opt.Ignore())
                .ForMember(d => d.OnlineState, opt => opt.Ignore())
                .ForMember(d => d.AutomaticOrderTransfer, opt => opt.Ignore())
                .ForMember(d => d.AutoViewAccess, opt => opt.Ignore())
                .ForMember(d => d.CompanyState, opt => opt.MapFrom(src => src.CustomerState))
                .ForMember(d => d.Name, opt => opt.MapFrom(src => src.CompanyName));

            // Distance and CountryIsoCode have no domain counterpart and stay at their defaults on
            // the outgoing object.
            CreateMap<Domain.Model.Company, CustomerComplete>()
                .ForMember(d => d.CustomerState, opt => opt.MapFrom(src => src.State))
                .ForMember(d => d.CompanyName, opt => opt.MapFrom(src => src.Name))
                .ForMember(d => d.Distance, opt => opt.Ignore())
                .ForMember(d => d.CountryIsoCode, opt => opt.Ignore());

            // Converts only the wrapper; mapping the nested Customer into Company needs a map
            // registered for those member types.
            CreateMap<GetCustomerCompleteResult, GetCompanyResult>()
                .ForMember(d => d.Company, opt => opt.MapFrom(src => src.Customer));

            // SucceededSpecified is ignored, so it keeps the destination's default. Code that
            // serializes the result must set it explicitly if the Succeeded flag is meant to be
            // sent.
            CreateMap<GetCompanyResult, GetCustomerCompleteResult>()
                .ForMember(d => d.Customer, opt => opt.MapFrom(src => src.Company))
                .ForMember(d => d.SucceededSpecified, opt => opt.Ignore());
            #endregion

            #region Results

            // Succeeded is ignored, so the mapped result does not report success from the service
            // object. Callers must set it themselves.
            CreateMap<wsGetUserDetailResult, GetUserDetailResult>()
                .ForMember(d => d.User, opt => opt.MapFrom(src => src.User))
                .ForMember(d => d.Succeeded, opt => opt.Ignore());

            #endregion

            // The service user's Customer becomes the domain Company through the nested company
            // maps. GPlanetId is never taken from the service object.
            CreateMap<wsUserComplete, Domain.Model.User>()
                .ForMember(d => d.Company, opt => opt.MapFrom(src => src.Customer))
                .ForMember(d => d.UserState, opt => opt.MapFrom(src => src.UserState))
                .ForMember(d => d.GPlanetId, opt => opt.Ignore());

            // ForSourceMember only marks these domain members as deliberately unused, which keeps
            // source-member validation from reporting them. Any wsUserComplete member whose name
            // matches is still filled by convention.
            CreateMap<Domain.Model.User, wsUserComplete>()
                .ForSourceMember(s => s.Company, opt => opt.Ignore())
                .ForSourceMember(s => s.ClientUserName, opt => opt.Ignore())
                .ForSourceMember(s => s.Passwort, opt => opt.Ignore())
                .ForSourceMember(s => s.Title, opt => opt.Ignore())
                .ForSourceMember(s => s.Department, opt => opt.Ignore())
                .ForSourceMember(s => s.BlueModusPassword, opt => opt.Ignore())
                .ForSourceMember(s => s.UserSerialized, opt => opt.Ignore())
                .ForSourceMember(s => s.GPlanetId, opt => opt.Ignore())
                .ForSourceMember(s => s.MarketingAccepted, opt => opt.Ignore())
                .ForSourceMember(s => s.FacebookId, opt => opt.Ignore())
                .ForSourceMember(s => s.TwitterId, opt => opt.Ignore())
                .ForSourceMember(s => s.LinkedInId, opt => opt.Ignore());

            // Every domain collection and lab-profile list is ignored because the service customer
            // has no source for it. After mapping, those members hold only what the Company
            // constructor gives them.
            CreateMap<wsCustomer, Domain.Model.Company>()
                .ForMember(d => d.CompanyState, opt => opt.MapFrom(src => src.CustomerState))
                .ForMember(d => d.Name, opt => opt.MapFrom(src => src.CompanyName))
                .ForMember(d => d.Users, opt => opt.Ignore())
                .ForMember(d => d.AdditionalInfoPartner, opt => opt.Ignore()) // wsCustomer doesn´t have a "AdditionalInfoPartner" property, so ignore
                .ForMember(d => d.Contractors, opt => opt.Ignore()) // wsCustomer doesn´t have a "Customer[]" property, so ignore
                .ForMember(d => d.Market, opt => opt.Ignore()) // wsCustomer doesn´t have a "Market" property, so ignore
                .ForMember(d => d.CompanyType, opt => opt.Ignore()) // wsCustomer doesn´t have a "CompanyType" property, so ignore
                .ForMember(d => d.LabLogo, opt => opt.Ignore()) // wsCustomer doesn´t have a "logo" property, so ignore
                .ForMember(d => d.Offerings, opt => opt.Ignore()) // wsCustomer doesn´t have an "Offering[]" property, so ignore
                .ForMember(d => d.Services, opt => opt.Ignore()) // wsCustomer doesn´t have a "Service[]" property, so ignore
                .ForMember(d => d.LabProfileMaterialClasses, opt => opt.Ignore()) // wsCustomer doesn´t have a "LabProfileMaterialClass[]" property, so ignore
                .ForMember(d => d.LabProfileRestorationTypes, opt => opt.Ignore()) // wsCustomer doesn´t have a "LabProfileRestorationType[]" property, so ignore
                .ForMember(d => d.LabProfileShades, opt => opt.Ignore()); // wsCustomer doesn´t have a "LabProfileShade[]" property, so ignore

            #region User
            // PasswordClear is marked as an unused source, and the domain Passwort is ignored. No
            // password value reaches the domain user through this map, and the owning Company must
            // be attached separately.
            CreateMap<User, Domain.Model.User>()
                .ForSourceMember(s => s.PasswordClear, opt => opt.Ignore())
                .ForMember(d => d.Company, opt => opt.Ignore())
                .ForMember(d => d.Passwort, opt => opt.Ignore())
                .ForMember(d => d.ListRange, opt => opt.Ignore())
                .ForMember(d => d.UserSerialized, opt => opt.Ignore());

            // The outgoing user leaves the password, role, customer link and market data unset.
            // Callers that send this object must fill whichever of those members the receiving
            // service needs.
            CreateMap<Domain.Model.User, User>()
                .ForMember(d => d.MarketingAccepted, opt => opt.Ignore())
                .ForMember(d => d.PasswordClear, opt => opt.Ignore())
                .ForMember(d => d.CustomerUid, opt => opt.Ignore())
                .ForMember(d => d.GPlanetId, opt => opt.Ignore())
                .ForMember(d => d.Role, opt => opt.Ignore())
                .ForMember(d => d.AddressArea, opt => opt.Ignore())
                .ForMember(d => d.CustomerMarkets, opt => opt.Ignore());
            #endregion
        }

        #endregion
    }
}
