/*
 * Sets up AutoMapper conversions from the dental portal server's web-service (ws-prefixed) and
 * REST result types into the portal client's domain model, plus a few maps in the opposite
 * direction for the additional order information types. Every map is declared in the constructor,
 * and AutoMapper reads the profile when its configuration is built, so these rules only apply
 * after that. Members with matching names are copied by convention. Each Ignore leaves a
 * client-side member for other code to fill in, and each MapFrom computes a value or names its
 * source. Nested members such as Lab, Dentist, Orders and Order are converted with whatever maps
 * the configuration holds for their types.
 */
using System;
using System.Linq;
using AutoMapper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.PortalClient.Domain.Model.Results;
using WindowsGlobal;
using Evvovik.PortalClient.Domain.Model.Enum;
using RestModels = Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;
using System.Windows.Media;
using Evvovik.DentalPortal.Server.Interface.Model;
using PortalClientModelAlias = Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// Derives from AutoMapper's Profile so that the configuration can discover this class and load
    /// its maps. Callers never use it directly; they only use the mapper built from it.
    /// </summary>
    public class SoapServiceInterfaceProfile : Profile
    {
        #region CONSTRUCTOR
        /// <summary>
        /// The order of CreateMap calls does not matter, because AutoMapper resolves nested maps
        /// once the whole configuration is built. Any new member added to a destination type must
        /// either match a source member by name or be listed here, or configuration validation will
        /// report it as unmapped.
        /// </summary>
        public SoapServiceInterfaceProfile()
        {
            // A same-type map lets the mapper copy one Order's matching members onto another Order
            // instance. No members are ignored here, so every property with a matching name is
            // copied.
            CreateMap<Order, Order>();

            // DisplayText is not taken from the server role. After mapping it keeps whatever value
            // the Role instance already had.
            CreateMap<wsRoleComplete, Role>()
                    .ForMember(dst => dst.DisplayText,               opt => opt.Ignore());


            #region wsAddress -> Address


            // The agreement timestamp is ignored, so mapping a server address never overwrites a
            // value the client stored on the Address.
            CreateMap<wsAddress, Address>()
                    .ForMember(dst => dst.GenericDataAgreementTimeStamp,     opt => opt.Ignore());

            #endregion


            #region wsFile -> File

            // Only members sharing a name with wsFile are copied. The ignored members cover
            // identity, image, transfer progress, state, download location, cancellation,
            // allocated space and gallery visibility, which the file-handling code fills in after
            // mapping.
            CreateMap<wsFile, File>()
                    .ForMember(dst => dst.FileID,                               opt => opt.Ignore())
                    .ForMember(dst => dst.ImageSource,                          opt => opt.Ignore())
                    .ForMember(dst => dst.FileState,                            opt => opt.Ignore())
                    .ForMember(dst => dst.DownloadDirectoryName,                opt => opt.Ignore())
                    .ForMember(dst => dst.FileName,                             opt => opt.Ignore())
                    .ForMember(dst => dst.CancellationTokenSource,              opt => opt.Ignore())
                    .ForMember(dst => dst.Transfered,                           opt => opt.Ignore())
                    .ForMember(dst => dst.AllocatedSpace,                       opt => opt.Ignore())
                    .ForMember(dst => dst.CurrentOperation,                     opt => opt.Ignore())
                    .ForMember(dst => dst.IsShownInGallery,                     opt => opt.Ignore());
            #endregion

            #region wsFlatOrder -> Order
            // This flat order list entry carries only summary fields. Patient, lab, dentist,
            // restorations, comments, files and transmission data are all ignored here, whereas
            // the full wsOrder map further down fills several of them in. InfiniDentOrderID is the
            // one member given an explicit MapFrom, and it reads the source member of the same
            // name.
            CreateMap<wsFlatOrder, Order>()
                    .ForMember(dst => dst.CourseOfTreatmentID,                                        opt => opt.Ignore())
                    .ForMember(dst => dst.ExternalCaseFiles,                                          opt => opt.Ignore())
                    .ForMember(dst => dst.DentistUploadUserName,                                      opt => opt.Ignore())
                    .ForMember(dst => dst.PatientName,                                                opt => opt.Ignore())
                    .ForMember(dst => dst.PatientInternalId,                                          opt => opt.Ignore())
                    .ForMember(dst => dst.FollowUpOrderNumberString,                                  opt => opt.Ignore())
                    .ForMember(dst => dst.OriginatorPortalClientSWID,                                 opt => opt.Ignore())
                    .ForMember(dst => dst.TransmissionError,                                          opt => opt.Ignore())
                    .ForMember(dst => dst.ProcessorFile,                                              opt => opt.Ignore())
                    .ForMember(dst => dst.Lab,                                                        opt => opt.Ignore())
                    .ForMember(dst => dst.Dentist,                                                    opt => opt.Ignore())
                    .ForMember(dst => dst.Comments,                                                   opt => opt.Ignore())
                    .ForMember(dst => dst.Patient,                                                    opt => opt.Ignore())
                    .ForMember(dst => dst.Restorations,                                               opt => opt.Ignore())
                    .ForMember(dst => dst.OrderUploadInfo,                                            opt => opt.Ignore())
                    .ForMember(dst => dst.HasProcessorFile,                                           opt => opt.Ignore())
                    .ForMember(dst => dst.InfiniDentOrderID,                                          opt => opt.MapFrom(src => src.InfiniDentOrderID))
                    .ForMember(dst => dst.CountryName,                                                opt => opt.Ignore())
                    .ForMember(dst => dst.CaseID,                                                     opt => opt.Ignore())
                    .ForMember(dst => dst.InfiniDentStatus,                                           opt => opt.Ignore())
                    .ForMember(dst => dst.PortalClientGUID,                                           opt => opt.Ignore())
                    .ForMember(dst => dst.ImageCatalogs,                                              opt => opt.Ignore())
                    .ForMember(dst => dst.CaseDataFilePath,                                           opt => opt.Ignore())
                    .ForMember(dst => dst.CaseDataOrderID,                                            opt => opt.Ignore())
                    .ForMember(dst => dst.TransmissionDate,                                           opt => opt.Ignore())
                    .ForMember(dst => dst.InfiniDentOrderState,                                       opt => opt.Ignore())
                    .ForMember(dst => dst.SegiVersionID,                                              opt => opt.Ignore())
                    .ForMember(dst => dst.SegiOrderDocument,                                          opt => opt.Ignore());


            #endregion
            #region Language and Region

            // Country, region and language share one pattern: the server data is copied by name
            // and DisplayText is left for the client to set.
            CreateMap<wsCountry, Country>()
                    .ForMember(dst => dst.DisplayText, opt => opt.Ignore());
            CreateMap<wsRegion, Region>()
                    .ForMember(dst => dst.DisplayText, opt => opt.Ignore());
            CreateMap<wsLanguage, Language>()
                    .ForMember(dst => dst.DisplayText, opt => opt.Ignore());

            #endregion

            #region wsAddressForCreate -> Address

            // The street, zip, city and state fields of the creation address are ignored, so only
            // the remaining matching members reach the Address. If the mapper writes into an
            // existing Address, those four fields keep their prior values.
            CreateMap<wsAddressForCreate, Address>()
                    .ForMember(dst => dst.Street,                  opt => opt.Ignore())
                    .ForMember(dst => dst.Zip,                     opt => opt.Ignore())
                    .ForMember(dst => dst.City,                    opt => opt.Ignore())
                    .ForMember(dst => dst.StateOrProvince,         opt => opt.Ignore());
            #endregion

            #region wsWhereFilter -> WhereFilter
            // RoleID is not part of the server filter mapping and stays at whatever value the
            // WhereFilter already had.
            CreateMap<wsWhereFilter, WhereFilter>()
                    .ForMember(dst => dst.RoleID,           opt => opt.Ignore());
            #endregion


            #region wsUpdatePortalClientResult -> UpdatePortalClientResult
            // The destination is written out in full to pick the Results namespace version of this
            // type. UpdatePCRequired is ignored, so it keeps its default unless other code sets it
            // after mapping.
            CreateMap<wsUpdatePortalClientResult, Domain.Model.Results.UpdatePortalClientResult>()
                    .ForMember(dst => dst.UpdatePCRequired, opt => opt.Ignore());
            #endregion

            #region wsAssemblyFile -> AssemblyFile

            // Size, name, type, version, revision, timestamps, messages and transfer state are all
            // ignored. The resulting AssemblyFile holds only the members whose names match
            // wsAssemblyFile, and other code has to populate the rest.
            CreateMap<wsAssemblyFile, AssemblyFile>()
                    .ForMember(dst => dst.Size,                             opt => opt.Ignore())
                    .ForMember(dst => dst.Name,                             opt => opt.Ignore())
                    .ForMember(dst => dst.FilType,                          opt => opt.Ignore())
                    .ForMember(dst => dst.DownloadDirectoryName,            opt => opt.Ignore())
                    .ForMember(dst => dst.FileName,                         opt => opt.Ignore())
                    .ForMember(dst => dst.Version,                          opt => opt.Ignore())
                    .ForMember(dst => dst.CreateTimestamp,                  opt => opt.Ignore())
                    .ForMember(dst => dst.Revision,                         opt => opt.Ignore())
                    .ForMember(dst => dst.Info,                             opt => opt.Ignore())
                    .ForMember(dst => dst.ImageSource,                      opt => opt.Ignore())
                    .ForMember(dst => dst.Transfered,                       opt => opt.Ignore())
                    .ForMember(dst => dst.FileState,                        opt => opt.Ignore())
                    .ForMember(dst => dst.Message,                          opt => opt.Ignore())
                    .ForMember(dst => dst.CancellationTokenSource,          opt => opt.Ignore())
                    .ForMember(dst => dst.TmpFileID,                        opt => opt.Ignore())
                    .ForMember(dst => dst.AllocatedSpace,                   opt => opt.Ignore())
                    .ForMember(dst => dst.CurrentOperation,                 opt => opt.Ignore());


            #endregion
            // TimeoutOccurred is mapped explicitly from the member of the same name. All other
            // matching members follow the naming convention.
            CreateMap<wsCreateInfiniDentOrderResult, Domain.Model.Results.CreateInfiniDentOrderResult>() 
                .ForMember(dst => dst.TimeoutOccurred, opt => opt.MapFrom(src => src.TimeoutOccurred));

            #region wsTranslationList -> TranslationList
            // CountryID is ignored, so a translation list mapped from the server does not carry a
            // country until one is assigned.
            CreateMap<wsTranslationList, TranslationList>()
                .ForMember(dst => dst.CountryID, opt => opt.Ignore());
            #endregion
            #region wsKeyValueContainer -> KeyValueContainer

            // Both types are called KeyValueContainer, so each side is named by its full namespace
            // to keep the server and domain types apart. RoleID is left untouched.
            CreateMap<DentalPortal.Server.Interface.KeyValueContainer, Domain.Model.KeyValueContainer>()
                .ForMember(dst => dst.RoleID, opt => opt.Ignore());
            #endregion

            #region Additional Order Information

            // These four maps go from the domain model to the ws types, the reverse of most maps
            // here. They prepare data in the server's format.
            CreateMap<PortalClientModelAlias.AdditionalOrderInformationTemplate, wsAdditionalOrderInformationTemplate>()
                .ForMember(dst => dst.IsOfTypes, opt => opt.Ignore());

            // ErrorMessage on the ws result is ignored. After mapping it holds whatever the
            // destination instance already had, not any message from the domain result.
            CreateMap<GetAdditionalOrderInformationTemplateListResult, wsGetAdditionalOrderInformationTemplateListResult>()
                .ForMember(dst => dst.ErrorMessage, opt => opt.Ignore());

            // Same pattern as the template list result: members are copied by name, and
            // ErrorMessage is not taken from the domain side.
            CreateMap<SaveAdditionalOrderInformationEntriesResult, wsSaveAdditionalOrderInformationEntriesResult>()
                .ForMember(dst => dst.ErrorMessage, opt => opt.Ignore());

            // The delete result follows the same rule: ErrorMessage is excluded, and all other
            // matching members are copied.
            CreateMap<DeleteAdditionalOrderInformationEntryResult, wsDeleteAdditionalOrderInformationEntryResult>()
                .ForMember(dst => dst.ErrorMessage, opt => opt.Ignore());

            #endregion

            // Orders is named explicitly. AutoMapper converts it with the map configured for the
            // element type of the REST result's Orders member.
            CreateMap<RestModels.GetFlatPortalClientOrderListResult, Domain.Model.Results.GetFlatPortalClientOrderListResult>()
                .ForMember(dst => dst.Orders, opt => opt.MapFrom(src => src.Orders));

            // The single Order inside the REST result is converted with whichever map the
            // configuration holds for that member's type.
            CreateMap<RestModels.GetOrderResult, Domain.Model.Results.GetOrderResult>()
                .ForMember(dst => dst.Order, opt => opt.MapFrom(src => src.Order));

            // A server dentist record becomes a Company. CompanyName is mapped explicitly, and
            // every lab-profile, online-state, FTP, milling-center, offering and display member is
            // ignored. The resulting Company therefore carries only name-matched data and needs
            // further population before it can be used as a full company.
            CreateMap<wsDentist, PortalClientModelAlias.Company>()
                .ForMember(dst => dst.CompanyName, opt => opt.MapFrom(src => src.CompanyName))
                .ForMember(dst => dst.Market,                            opt => opt.Ignore())
                .ForMember(dst => dst.Companies,                         opt => opt.Ignore())
                .ForMember(dst => dst.DisplayText,                       opt => opt.Ignore())
                .ForMember(dst => dst.IDCLabID,                          opt => opt.Ignore())
                .ForMember(dst => dst.Users,                             opt => opt.Ignore())
                .ForMember(dst => dst.Origin,                            opt => opt.Ignore())
                .ForMember(dst => dst.WaxCAD,                            opt => opt.Ignore())
                .ForMember(dst => dst.Name,                              opt => opt.Ignore())
                .ForMember(dst => dst.Captcha,                           opt => opt.Ignore())
                .ForMember(dst => dst.FTP,                               opt => opt.Ignore())
                .ForMember(dst => dst.ExceptionHandlingLog,              opt => opt.Ignore())
                .ForMember(dst => dst.OnlineState,                       opt => opt.Ignore())
                .ForMember(dst => dst.State,                             opt => opt.Ignore())
                .ForMember(dst => dst.LastOnlineState,                   opt => opt.Ignore())
                .ForMember(dst => dst.MillingCenterCustomerID,           opt => opt.Ignore())
                .ForMember(dst => dst.MillingCenterCustomerFirstName,    opt => opt.Ignore())
                .ForMember(dst => dst.MillingCenterCustomerLastName,     opt => opt.Ignore())
                .ForMember(dst => dst.UseAutoUpload,                     opt => opt.Ignore())
                .ForMember(dst => dst.ExternalPartner,                   opt => opt.Ignore())
                .ForMember(dst => dst.Image,                             opt => opt.Ignore())
                .ForMember(dst => dst.Offering,                          opt => opt.Ignore())
                .ForMember(dst => dst.OrderServicesByOfferings,          opt => opt.Ignore())
                .ForMember(dst => dst.LabProfileMaterialClassList,       opt => opt.Ignore())
                .ForMember(dst => dst.LabProfileRestorationTypeList,     opt => opt.Ignore())
                .ForMember(dst => dst.LabProfileShadeList,               opt => opt.Ignore())
                .ForMember(dst => dst.AsciiShadeFormat,                  opt => opt.Ignore());


            #region wsOrder -> Order

            // This is the full order map, unlike the flat one above. It builds a display name and
            // a follow-up number string, maps Lab and Dentist through their nested maps, and
            // ignores the Patient object itself even though patient fields are read from it.
            CreateMap<wsOrder, Order>()
                    .ForMember(dst => dst.OrderUploadInfo,                                                       opt => opt.Ignore())
                    .ForMember(dst => dst.PatientName,                                                           opt => opt.MapFrom(src => src.Patient.IsAnonymized ? "-"
                                                                                                                                        : !string.IsNullOrWhiteSpace(src.Patient.FirstName) && !string.IsNullOrWhiteSpace(src.Patient.LastName) ? string.Format("{0}, {1}", src.Patient.LastName, src.Patient.FirstName)
                                                                                                                                        : !string.IsNullOrWhiteSpace(src.Patient.LastName) && string.IsNullOrWhiteSpace(src.Patient.FirstName) ? src.Patient.LastName
                                                                                                                                        : !string.IsNullOrWhiteSpace(src.Patient.FirstName) && string.IsNullOrWhiteSpace(src.Patient.LastName) ? src.Patient.FirstName
                                                                                                                                        : ""))
                    .ForMember(dst => dst.PatientInternalId,                                                     opt => opt.MapFrom(src => src.Patient.PatientInternalId))
                    .ForMember(dst => dst.FollowUpOrderNumberString,                                             opt => opt.MapFrom(src => src.FollowUpOrderNumbers == null ? string.Empty : string.Join(", ", src.FollowUpOrderNumbers )))
                    .ForMember(dst => dst.OriginatorPortalClientGUID,                                            opt => opt.Ignore())
                    .ForMember(dst => dst.Lab,                                                                   opt => opt.MapFrom(src => src.Lab))
                    .ForMember(dst => dst.Dentist,                                                               opt => opt.MapFrom(src => src.Dentist))
                    .ForMember(dst => dst.DentistUploadUserName,                                                 opt => opt.Ignore())
                    .ForMember(dst => dst.OriginatorPortalClientSWID,                                            opt => opt.Ignore())
                    .ForMember(dst => dst.PortalClientGUID,                                                      opt => opt.Ignore())
                    .ForMember(dst => dst.TransmissionSerialNumber,                                              opt => opt.Ignore())
                    .ForMember(dst => dst.TransmissionError,                                                     opt => opt.Ignore())
                    .ForMember(dst => dst.IsAnonymized,                                                          opt => opt.Ignore())
                    .ForMember(dst => dst.Patient, opt => opt.Ignore());


            #endregion

            
        }
        #endregion
    }
}
