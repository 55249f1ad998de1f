/*
 * Registers the AutoMapper conversions between the portal server's contract types (the ws-prefixed
 * types, the Interface types and the REST models) and the client's domain model, enum and result
 * types. All maps are recorded in the profile's constructor. Once the profile is part of a mapper
 * configuration, mapping one object also maps its members through any other pair registered here
 * whose types match, such as the address inside a company or the company inside a user. Most pairs
 * use ReverseMap to serve both directions; where the two directions need different member rules
 * they are written as two CreateMap calls, and some pairs exist in one direction only. Ignore
 * rules leave chosen destination members at their defaults, and MapFrom rules join members whose
 * names differ between server and client.
 */
using System;
using System.Linq;
using AutoMapper;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Interface = Evvovik.DentalPortal.Server.Interface;
using Model = Evvovik.PortalClient.Domain.Model;
using RestModels = Evvovik.DentalPortal.Server.WebService.SoapService.RestModels;
using GetLabIconResultCode = Evvovik.DentalPortal.Server.Interface.GetLabIconResultCode;
using GetUserDetailResultCode = Evvovik.DentalPortal.Server.Interface.GetUserDetailResultCode;
using SaveOrderCommentResult = Evvovik.PortalClient.Domain.Model.Results.SaveOrderCommentResult;
using UpdateAccountResultCode = Evvovik.DentalPortal.Server.Interface.UpdateAccountResultCode;


namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    public partial class SoapServiceInterfaceProfile : Profile
    {
        /// <summary>
        /// AutoMapper runs this constructor when the profile is added to a configuration; it only
        /// records maps and converts nothing itself. Links between pairs, such as a User member
        /// that holds a Company, are resolved when the configuration is built, so the order of the
        /// calls below does not decide which nested map is used. A Map call between two class types
        /// that have no pair here fails at run time with a missing-map error rather than returning
        /// an empty object.
        /// </summary>
        public SoapServiceInterfaceProfile()
        {
            #region Enum
            // Enum pairs: each call from here down to the GetConnectDirectContext code pairs a
            // server enum with its client counterpart, and ReverseMap adds the client-to-server
            // direction, so codes and states can be read from replies and also written into
            // requests. Where server and client enums share a name, the Interface and Model
            // aliases pick the side; ws-prefixed server enums need no alias.
            CreateMap<Interface.UserLoginResultCode, Model.Enum.UserLoginResultCode>()
                .ReverseMap();

            CreateMap<Interface.UserLogoutResultCode, Model.Enum.UserLogoutResultCode>()
                .ReverseMap();

            CreateMap<Interface.WorkstationLoginResultCode, Model.Enum.WorkstationLoginResultCode>()
                .ReverseMap();

            CreateMap<Interface.WorkstationLogoutResultCode, Model.Enum.WorkstationLogoutResultCode>()
                .ReverseMap();

            CreateMap<wsAddLogEntryResultCode, AddLogEntryResultCode>()
                .ReverseMap();

            CreateMap<Interface.SetSessionCultureResultCode, Model.Enum.SetSessionCultureResultCode>()
                .ReverseMap();

            CreateMap<wsLogType, LogType>()
                .ReverseMap();

            // The server's wsUserType becomes the client's UserRole here, while the RestApiModels
            // region pairs RestModels.UserRole with the same client enum, so UserRole has two
            // server sources, one for the SOAP contract and one for the REST models.
            CreateMap<wsUserType, UserRole>()
                .ReverseMap();

            CreateMap<wsVisibilityFilter, VisibilityFilter>()
                .ReverseMap();

            CreateMap<Interface.CreateOrderResultCode, Model.Enum.CreateOrderResultCode>()
                .ReverseMap();

            CreateMap<Interface.AddRestorationResultCode, Model.Enum.AddRestorationResultCode>()
                .ReverseMap();

            CreateMap<Interface.AddFileResultCode, Model.Enum.AddFileResultCode>()
                .ReverseMap();

            CreateMap<Interface.RemoveFileResultCode, Model.Enum.RemoveFileResultCode>()
                .ReverseMap();

            CreateMap<Interface.RemoveOrderFromCartResultCode, Model.Enum.RemoveOrderFromCartResultCode>()
                .ReverseMap();

            CreateMap<Interface.AddOrderToCartResultCode, Model.Enum.AddOrderToCartResultCode>()
                .ReverseMap();

            CreateMap<Model.Enum.AddRedirectedOrderToCartResultCode, Model.Enum.AddRedirectedOrderToCartResultCode>()
                .ReverseMap();

            CreateMap<Interface.UpdateOrderResultCode, Model.Enum.UpdateOrderResultCode>()
                .ReverseMap();

            CreateMap<Interface.GetCartResultCode, Model.Enum.GetCartResultCode>()
                .ReverseMap();

            CreateMap<Interface.GetOrderResultCode, Model.Enum.GetOrderResultCode>()
                .ReverseMap();

            // GetLabIconResultCode, GetUserDetailResultCode and UpdateAccountResultCode are bound
            // to the Interface namespace by the aliases at the top of the file, and C# checks
            // those aliases before types imported by a using namespace, so the unqualified names
            // here mean the server types. On the client side the lab icon code becomes
            // GetCompanyIconResultCode.
            CreateMap<GetLabIconResultCode, GetCompanyIconResultCode>()
                .ReverseMap();

            CreateMap<Interface.SubmitCartResultCode, Model.Enum.SubmitCartResultCode>()
                .ReverseMap();

            CreateMap<wsFileType, FileType>()
                .ReverseMap();

            CreateMap<GetCustomerResultCode, GetCompanyResultCode>()
                .ReverseMap();

            CreateMap<Interface.GetDentistResultCode, Model.Enum.GetDentistResultCode>()
                .ReverseMap();

            CreateMap<Interface.GetLabResultCode, Model.Enum.GetLabResultCode>()
                .ReverseMap();

            // The wsDentist, wsLab and REST User maps below copy a member named Listrange onto the
            // client objects; where that member carries these enum types, its value is converted
            // through this pair.
            CreateMap<wsListrange, Listrange>()
                .ReverseMap();

            CreateMap<wsCustomerState, CompanyState>()
                .ReverseMap();

            CreateMap<wsOrderState, OrderState>()
                .ReverseMap();

            CreateMap<wsLabLockState, LabLockState>()
                .ReverseMap();

            CreateMap<wsOperator, Model.Enum.Operator>()
                .ReverseMap();

            CreateMap<wsSortDirection, SortDirection>()
                .ReverseMap();

            CreateMap<Interface.GetWorkTicketResultCode, Model.Enum.GetWorkTicketResultCode>()
                .ReverseMap();

            CreateMap<Interface.GetThumbnailPreviewResultCode, Model.Enum.GetThumbnailPreviewResultCode>()
                .ReverseMap();

            CreateMap<Interface.PrepareDownloadResultCode, Model.Enum.PrepareDownloadResultCode>()
                .ReverseMap();

            CreateMap<Interface.UploadFileChunkResultCode, Model.Enum.UploadFileChunkResultCode>()
                .ReverseMap();

            CreateMap<wsWorkTicketType, WorkTicketType>()
                .ReverseMap();

            CreateMap<wsGetOrderListResultCode, GetOrderListResultCode>()
                .ReverseMap();

            CreateMap<GetCustomerResultCode, GetCompanyResultCode>()
                .ReverseMap();

            // Through the alias above, the server's user detail code maps to the client's shorter
            // GetUserResultCode, while the matching result class pair further down keeps the
            // detail name on both sides.
            CreateMap<GetUserDetailResultCode, GetUserResultCode>()
                .ReverseMap();

            CreateMap<Interface.AcceptOrderResultCode, Model.Enum.AcceptOrderResultCode>()
                .ReverseMap();

            CreateMap<Interface.DeclineOrderResultCode, Model.Enum.DeclineOrderResultCode>()
                .ReverseMap();

            CreateMap<Interface.UpdatePortalClientResultCode, Model.Enum.UpdatePortalClientResultCode>()
                .ReverseMap();

            CreateMap<wsAssemblyTypes, AssemblyTypes>()
                .ReverseMap();

            CreateMap<wsPortalClientAssemblyState, PortalClientAssemblyState>()
                .ReverseMap();

            CreateMap<Interface.GetDateTimeResultCode, Model.Enum.GetDateTimeResultCode>()
                .ReverseMap();

            CreateMap<wsSetSavePasswordForSubmitResultCode, SetSavePasswordForSubmitResultCode>()
                .ReverseMap();

            CreateMap<wsUserState, UserState>()
                .ReverseMap();

            CreateMap<Interface.CreateInfiniDentOrderResultCode, Model.Enum.CreateInfiniDentOrderResultCode>()
                .ReverseMap();

            CreateMap<Interface.UploadInfiniDentFileChunkResultCode, Model.Enum.UploadInfiniDentFileChunkResultCode>()
                .ReverseMap();

            CreateMap<Interface.GetInfiniDentPortalUrlResultCode, Model.Enum.GetInfiniDentPortalUrlResultCode>()
                .ReverseMap();

            CreateMap<Interface.GetInfiniDentRegistrationUrlResultCode, Model.Enum.GetInfiniDentRegistrationUrlResultCode>()
                .ReverseMap();

            CreateMap<wsInfiniDentModelType, InfiniDentModelType>()
                .ReverseMap();

            CreateMap<wsInfiniDentModelMaterial, InfiniDentModelMaterial>()
                .ReverseMap();

            CreateMap<Interface.GetTranslationListResultCode, Model.Enum.GetTranslationListResultCode>()
                .ReverseMap();

            CreateMap<wsTranslationListType, TranslationListType>()
                .ReverseMap();

            CreateMap<wsGetUrlResultCode, GetUrlResultCode>()
                .ReverseMap();

            CreateMap<wsSendMessageResultCode, SendMessageResultCode>()
                .ReverseMap();

            CreateMap<wsSubscriptionResultCode, SubscriptionResultCode>()
                .ReverseMap();

            CreateMap<wsSubscribeUserToChatResultCode, SubscribeUserToChatResultCode>()
                .ReverseMap();

            CreateMap<wsSubscribeCustomerToChatResultCode, SubscribeCompanyToChatResultCode>()
                .ReverseMap();

            CreateMap<wsUnsubscribeUserFromChatResultCode, UnsubscribeUserFromChatResultCode>()
                .ReverseMap();

            CreateMap<wsUnsubscriptionResultCode, UnsubscriptionResultCode>()
                .ReverseMap();

            CreateMap<wsGetChatResultCode, GetChatResultCode>()
                .ReverseMap();

            CreateMap<wsSetChatOrderResultCode, SetChatOrderResultCode>()
                .ReverseMap();

            CreateMap<wsGetChatOrdersResultCode, GetChatOrdersResultCode>()
                .ReverseMap();

            CreateMap<wsGetContactsListResultCode, GetContactsListResultCode>()
                .ReverseMap();

            CreateMap<wsGetFavoritesListResultCode, GetFavoritesListResultCode>()
                .ReverseMap();

            CreateMap<wsGetMessagingUserResultCode, GetMessagingUserResultCode>()
                .ReverseMap();

            CreateMap<wsGetMessageListResultCode, GetMessageListResultCode>()
                .ReverseMap();

            CreateMap<wsGetMessageResultCode, GetMessageResultCode>()
                .ReverseMap();

            CreateMap<wsSetOnlineStateResultCode, SetOnlineStateResultCode>()
                .ReverseMap();

            CreateMap<wsGetOnlineStateResultCode, GetOnlineStateResultCode>()
                .ReverseMap();

            CreateMap<wsSetChatHistoryResultCode, SetChatHistoryResultCode>()
                .ReverseMap();

            CreateMap<wsGetChatsWithUnreadMessagesResultCode, GetChatsWithUnreadMessagesResultCode>()
                .ReverseMap();

            CreateMap<wsSetChatReadStateResultCode, SetChatReadStateResultCode>()
                .ReverseMap();

            CreateMap<wsSetNicknameResultCode, SetNicknameResultCode>()
                .ReverseMap();

            CreateMap<wsGetUnreadMessagesResultCode, GetUnreadMessagesResultCode>()
                .ReverseMap();

            CreateMap<wsChatMessageType, ChatMessageType>()
                .ReverseMap();

            CreateMap<wsOnlineStates, OnlineStates>()
                .ReverseMap();

            CreateMap<wsScanMode, ScanMode>()
                .ReverseMap();

            CreateMap<Interface.UploadFileResultCode, Model.Enum.UploadFileResultCode>()
                .ReverseMap();

            CreateMap<Interface.DownloadFileResultCode, Model.Enum.DownloadFileResultCode>()
                .ReverseMap();

            // UpdateAccountResultCode is the Interface type through the alias at the top; its
            // client counterpart carries the longer name UpdateUserAccountResultCode. The result
            // classes wsUpdateAccountResult and UpdateAccountResult are paired separately in the
            // Models region.
            CreateMap<UpdateAccountResultCode, UpdateUserAccountResultCode>()
                .ReverseMap();

            // Written client type first and server type second; with ReverseMap the written order
            // makes no difference, as both directions are registered.
            CreateMap<UserConnectionStatus, WsUserConnectionStatus>()
                .ReverseMap();

            // Unlike every pair above, this code pair has no ReverseMap, so it converts from the
            // REST model to the client enum and not back.
            CreateMap<RestModels.GetConnectDirectContextResultCode, Model.Enum.GetConnectDirectContextResultCode>();
            #endregion

            #region Results
            // Also registered one way: mapping a client GetConnectDirectContextResult back to the
            // REST type finds no map in this profile and fails when attempted.
            CreateMap<RestModels.GetConnectDirectContextResult, Model.Results.GetConnectDirectContextResult>();

            // The wsDentist and wsCustomer Company maps below copy their ExternalPartner member,
            // which can go through this pair, while the favorite-lab map from wsCustomerComplete
            // ignores ExternalPartner entirely.
            CreateMap<ExternalPartner, WsExternalPartner>()
                .ReverseMap();

            // These result pairs carry no member rules, so AutoMapper fills each target member
            // from the source member with the same name; a member that exists on one side only
            // stays at its default in the target.
            CreateMap<wsUserLogoutResult, UserLogoutResult>()
                .ReverseMap();

            CreateMap<wsWorkstationLoginResult, WorkstationLoginResult>()
                .ReverseMap();

            CreateMap<wsWorkstationLogoutResult, WorkstationLogoutResult>()
                .ReverseMap();

            CreateMap<wsSetSessionCultureResult, SetSessionCultureResult>()
                .ReverseMap();

            CreateMap<wsAddLogEntryResult, AddLogEntryResult>()
                .ReverseMap();

            CreateMap<wsGetFileResult, GetFileResult>()
                .ReverseMap();
            #endregion

            #region Models

            // RoleIndex is filled from the RoleType number, so the index follows the
            // server enum's numeric values. Reordering or renumbering that enum changes RoleIndex
            // for existing roles.
            CreateMap<wsRoleComplete, Role>()
                .ForMember(dest => dest.RoleIndex, opt => opt.MapFrom(src => src.RoleType));

            // The reverse direction is a plain map with no rule for RoleIndex. RoleType on the
            // service object is therefore not filled from RoleIndex; it is left unset.
            CreateMap<Role, wsRoleComplete>()
                .ForMember(dest => dest.RoleType, opt => opt.Ignore());

            // Order operation results, again without member rules: if a member is renamed on one
            // side, it silently stops being copied and keeps its default, unless the configuration
            // is validated and reports it as unmapped.
            CreateMap<wsCreateOrderResult, CreateOrderResult>()
                .ReverseMap();

            CreateMap<wsAddRestorationResult, AddRestorationResult>()
                .ReverseMap();

            CreateMap<wsAddFileResult, AddFileResult>()
                .ReverseMap();

            CreateMap<wsRemoveFileResult, RemoveFileResult>()
                .ReverseMap();

            CreateMap<wsAddOrderToCartResult, AddOrderToCartResult>()
                .ReverseMap();

            CreateMap<wsUpdateOrderResult, UpdateOrderResult>()
                .ReverseMap();

            CreateMap<wsRemoveOrderFromCartResult, RemoveOrderFromCartResult>()
                .ReverseMap();

            CreateMap<wsSetLastSelectedFavoriteLabResult, SetLastSelectedFavoriteLabResult>()
                .ReverseMap();

            CreateMap<wsSubmitCartResult, SubmitCartResult>()
                .ReverseMap();

            // The Company maps below copy lists named RestorationTypes, Shades and
            // MaterialClasses; AutoMapper maps such collections item by item using whatever pair
            // is registered for the item types, such as the restoration, shade and material pairs
            // here.
            CreateMap<wsRestorationType, RestorationType>()
                .ReverseMap();

            CreateMap<wsLabProfileRestorationType, LabProfileRestorationType>()
                .ReverseMap();

            // GeoCoordinates is ignored on the way to the client Address, so a freshly mapped
            // Address has it at its default and anything that needs coordinates must fill them
            // itself. The Ignore applies to this direction only; ReverseMap builds the
            // Address-to-wsAddress map by name matching.
            CreateMap<wsAddress, Address>()
                .ForMember(dest => dest.GeoCoordinates, opt => opt.Ignore())
                .ReverseMap();

            // The ignored File members, which cover progress, transfer state, thumbnail, local
            // name, cancellation source and download task, get no value from the server object, so
            // a File mapped from wsFile starts with all of them at their defaults. Ignore also
            // keeps configuration validation from reporting them as unmapped. In the reverse
            // direction these members have no rule, and they reach wsFile only if it has members
            // of the same names.
            CreateMap<wsFile, File>()
                .ForMember(dest => dest.OnProgressChanged, opt => opt.Ignore())
                .ForMember(dest => dest.TransferProgress, opt => opt.Ignore())
                .ForMember(dest => dest.Thumbnail, opt => opt.Ignore())
                .ForMember(dest => dest.CurrentFileState, opt => opt.Ignore())
                .ForMember(dest => dest.LocalFileName, opt => opt.Ignore())
                .ForMember(dest => dest.RemainingTransferTimeDisplayString, opt => opt.Ignore())
                .ForMember(dest => dest.CancellationTokenSource, opt => opt.Ignore())
                .ForMember(dest => dest.ThumbnailLoaded, opt => opt.Ignore())
                .ForMember(dest => dest.TransferredBytes, opt => opt.Ignore())
                .ForMember(dest => dest.DownloadingTask, opt => opt.Ignore())
                .ForMember(dest => dest.IsScreenshot, opt => opt.Ignore())
                .ReverseMap();

            CreateMap<wsMaterial, Material>()
                .ReverseMap();

            CreateMap<wsMaterialClass, MaterialClass>()
                .ReverseMap();

            CreateMap<wsLabProfileMaterialClass, LabProfileMaterialClass>()
                .ReverseMap();

            // OrderComment pairs item by item. The flat-order map just below ignores
            // OrderComments, so a client Order built from a wsFlatOrder carries no comments even
            // if the server object had some.
            CreateMap<wsOrderComment, OrderComment>()
                .ReverseMap();

            // A one-way map: there is no ReverseMap, so a client Order cannot be turned back into
            // a wsFlatOrder with this profile. The long Ignore list means that creator and
            // state-change user names, patient data, purchaser, contractor, restorations,
            // comments, image catalogs and the follow-up and original-order data all stay at their
            // defaults. Only members that wsFlatOrder shares by name with Order are filled, so
            // callers must load the rest through other requests or maps.
            CreateMap<wsFlatOrder, Model.Order>()
                .ForMember(dest => dest.AbstractRestorationString, opt => opt.Ignore())
                .ForMember(dest => dest.AdditionalOrderInformationEntries, opt => opt.Ignore())
                .ForMember(dest => dest.CreatingUserName, opt => opt.Ignore())
                .ForMember(dest => dest.CreatingUserFirstName, opt => opt.Ignore())
                .ForMember(dest => dest.CreatingUserLastName, opt => opt.Ignore())
                .ForMember(dest => dest.CreatingUserTitle, opt => opt.Ignore())
                .ForMember(dest => dest.PatientName, opt => opt.Ignore())
                .ForMember(dest => dest.PatientInternalId, opt => opt.Ignore())
                .ForMember(dest => dest.DentalCaseFile, opt => opt.Ignore())
                .ForMember(dest => dest.Purchaser, opt => opt.Ignore())
                .ForMember(dest => dest.Contractor, opt => opt.Ignore())
                .ForMember(dest => dest.OrderComments, opt => opt.Ignore())
                .ForMember(dest => dest.Patient, opt => opt.Ignore())
                .ForMember(dest => dest.Restorations, opt => opt.Ignore())
                .ForMember(dest => dest.OrderUploadInfo, opt => opt.Ignore())
                .ForMember(dest => dest.IsDentalCasefileArchived, opt => opt.Ignore())
                .ForMember(dest => dest.InfiniDentOrderId, opt => opt.Ignore())
                .ForMember(dest => dest.FollowUpOrderNumberString, opt => opt.Ignore())
                .ForMember(dest => dest.OriginalOrderUid, opt => opt.Ignore())
                .ForMember(dest => dest.OriginalPurchaser, opt => opt.Ignore())
                .ForMember(dest => dest.PreselectedExternalFavoriteLabId, opt => opt.Ignore())
                .ForMember(dest => dest.ImageCatalogs, opt => opt.Ignore())
                .ForMember(dest => dest.ApplicationUserName, opt => opt.Ignore())
                .ForMember(dest => dest.ApplicationUserId, opt => opt.Ignore())
                .ForMember(dest => dest.StateChangeDate, opt => opt.Ignore())
                .ForMember(dest => dest.StateChangeUserFirstName, opt => opt.Ignore())
                .ForMember(dest => dest.StateChangeUserLastName, opt => opt.Ignore())
                .ForMember(dest => dest.StateChangeUserTitle, opt => opt.Ignore());

            // Patient pairs in both directions. The flat-order map above ignores Patient, whereas
            // the wsOrder map below ignores only PatientName and PatientInternalId, so
            // Order.Patient can be filled there when the member types match.
            CreateMap<wsPatient, Patient>()
                .ReverseMap();

            CreateMap<wsUserGuid, UserGuid>()
                .ReverseMap();

            CreateMap<wsRestoration, Restoration>()
                .ReverseMap();

            CreateMap<wsShade, Shade>()
                .ReverseMap();

            CreateMap<wsLabProfileShade, LabProfileShade>()
                .ReverseMap();

            CreateMap<wsRestorationElement, RestorationElement>()
                .ReverseMap();

            CreateMap<wsMarket, Market>()
                .ReverseMap();

            // The server object names its identifier Guid and the client names it Uid. MapFrom
            // copies Guid into Uid, and because the rule is a plain member access, ReverseMap
            // turns it around and writes Uid back into Guid. For example, a country whose Guid is
            // G arrives with Uid G, and mapping it back yields Guid G again.
            CreateMap<wsCountry, Country>()
                .ForMember(dest => dest.Uid, opt => opt.MapFrom(src => src.Guid))
                .ReverseMap();

            // Same Guid-to-Uid rename as Country, reversed the same way by ReverseMap.
            CreateMap<wsRegion, Region>()
                .ForMember(dest => dest.Uid, opt => opt.MapFrom(src => src.Guid))
                .ReverseMap();

            CreateMap<wsLanguage, Language>()
                .ForMember(dest => dest.Uid, opt => opt.MapFrom(src => src.Guid))
                .ReverseMap();

            CreateMap<wsOffering, Offering>()
                .ReverseMap();

            CreateMap<wsService, Service>()
                .ReverseMap();

            // The address-for-create object uses different names: Name, CountryCode,
            // LocalizedAddress and RegionCode fill CompanyName, Country, LocalizedAddressString
            // and Region. Since each rule is a plain member access, ReverseMap writes them back
            // under the server names. Address thus has two server sources, this type and wsAddress
            // above, and each has its own reverse map.
            CreateMap<wsAddressForCreate, Address>()
                .ForMember(dest => dest.CompanyName, opt => opt.MapFrom(src => src.Name))
                .ForMember(dest => dest.Country, opt => opt.MapFrom(src => src.CountryCode))
                .ForMember(dest => dest.LocalizedAddressString, opt => opt.MapFrom(src => src.LocalizedAddress))
                .ForMember(dest => dest.Region, opt => opt.MapFrom(src => src.RegionCode))
                .ReverseMap();
               

            CreateMap<wsWorkflow, Workflow>()
                .ReverseMap();

            // Uid on the client WhereFilter is not filled from the server filter and stays at its
            // default after mapping.
            CreateMap<wsWhereFilter, WhereFilter>()
                .ForMember(dest => dest.Uid, opt => opt.Ignore())
                .ReverseMap();

            CreateMap<wsGetWorkTicketResult, GetWorkTicketResult>()
                .ReverseMap();

            CreateMap<wsGetThumbnailPreviewResult, GetThumbnailPreviewResult>()
                .ReverseMap();

            CreateMap<wsPrepareDownloadResult, PrepareDownloadResult>()
                .ReverseMap();

            CreateMap<wsAcceptOrderResult, AcceptOrderResult>()
                .ReverseMap();

            CreateMap<wsDeclineOrderResult, DeclineOrderResult>()
                .ReverseMap();

            CreateMap<wsSaveOrderCommentResult, SaveOrderCommentResult>()
                .ReverseMap();

            // NeedsMainAssemblyUpdate gets no value from the server result, so it holds its
            // default until client code sets it.
            CreateMap<wsUpdatePortalClientResult, UpdatePortalClientResult>()
                 .ForMember(dest => dest.NeedsMainAssemblyUpdate, opt => opt.Ignore())
                .ReverseMap();

            // Several members are rerouted: StorageFileNumber is passed through Convert.ToInt64,
            // so a value of 42 becomes 42L, and a value that cannot be converted throws and aborts
            // the whole map. The source FilePath fills both FileName and StorageFileName, and
            // StorageFilePath fills both FilePath and StorageFilePath, so each of those pairs
            // holds equal values after mapping. FileDate takes VersionDate.UtcDateTime, so 10:00
            // at +02:00 becomes 08:00 UTC. Uid comes from Guid, and transfer and thumbnail members
            // stay at their defaults.
            CreateMap<wsAssemblyFile, AssemblyFile>()
                .ForMember(dest => dest.OnProgressChanged, opt => opt.Ignore())
                .ForMember(dest => dest.StorageFileNumber, opt => opt.MapFrom(src => Convert.ToInt64(src.StorageFileNumber)))
                .ForMember(dest => dest.FileName, opt => opt.MapFrom(src => src.FilePath))
                .ForMember(dest => dest.FileType, opt => opt.MapFrom(src => src.AssemblyType))
                .ForMember(dest => dest.FilePath, opt => opt.MapFrom(src => src.StorageFilePath))
                .ForMember(dest => dest.StorageFileName, opt => opt.MapFrom(src => src.FilePath))
                .ForMember(dest => dest.StorageFilePath, opt => opt.MapFrom(src => src.StorageFilePath))
                .ForMember(dest => dest.FileDate, opt => opt.MapFrom(src => src.VersionDate.UtcDateTime))
                .ForMember(dest => dest.TransferProgress, opt => opt.Ignore())
                .ForMember(dest => dest.RemainingTransferTimeDisplayString, opt => opt.Ignore())
                .ForMember(dest => dest.Thumbnail, opt => opt.Ignore())
                .ForMember(dest => dest.ThumbnailLoaded, opt => opt.Ignore())
                .ForMember(dest => dest.CurrentFileState, opt => opt.Ignore())
                .ForMember(dest => dest.LocalFileName, opt => opt.Ignore())
                .ForMember(dest => dest.CancellationTokenSource, opt => opt.Ignore())
                .ForMember(dest => dest.Uid, opt => opt.MapFrom(src => src.Guid))
                .ForMember(dest => dest.TransferredBytes, opt => opt.Ignore())
                .ForMember(dest => dest.DownloadingTask, opt => opt.Ignore())
                .ReverseMap();

            CreateMap<wsApplication, Application>()
                .ReverseMap();

            CreateMap<wsPortalClientAssembly, PortalClientAssembly>()
                .ReverseMap();

            CreateMap<wsPortalClientAssemblyComplete, PortalClientAssemblyComplete>()
                .ReverseMap();

            CreateMap<wsPortalClientAssemblyForUpdate, PortalClientAssemblyForUpdate>()
                .ReverseMap();

            CreateMap<wsGetDateTimeResult, GetDateTimeResult>()
                .ReverseMap();

            CreateMap<wsSetSavePasswordForSubmitResult, SetSavePasswordForSubmitResult>()
                .ReverseMap();

            // TimeoutOccurred is not part of the server result, so it stays at its default after
            // mapping and can only be set by client code.
            CreateMap<wsCreateInfiniDentOrderResult, CreateInfiniDentOrderResult>()
                .ForMember(dest => dest.TimeoutOccurred, opt => opt.Ignore())
                .ReverseMap();

            CreateMap<wsGetInfiniDentPortalUrlResult, GetInfiniDentPortalUrlResult>()
                .ReverseMap();

            CreateMap<wsGetInfiniDentRegistrationUrlResult, GetInfiniDentRegistrationUrlResult>()
                .ReverseMap();

            // TranslationList uses the same Guid-to-Uid rename as the country, region and language
            // pairs, and is reversed by ReverseMap in the same way.
            CreateMap<wsTranslationList, TranslationList>()
                .ForMember(dest => dest.Uid, opt => opt.MapFrom(src => src.Guid))
                .ReverseMap();

            CreateMap<wsGetTranslationListResult, GetTranslationListResult>()
                .ReverseMap();

            CreateMap<wsGetUrlResult, GetUrlResult>()
                .ReverseMap();

            // Server and client both name this type KeyValueContainer, so the Interface and Model
            // aliases pick the two sides; only the identifier is renamed, from Guid to Uid.
            CreateMap<Interface.KeyValueContainer, Model.KeyValueContainer>()
                .ForMember(dest => dest.Uid, opt => opt.MapFrom(src => src.Guid))
                .ReverseMap();

            CreateMap<wsChatMessage, ChatMessage>()
                .ReverseMap();

            CreateMap<wsChatMessageReceiver, ChatMessageReceiver>()
                .ReverseMap();

            CreateMap<wsSendMessageResult, SendMessageResult>()
                .ReverseMap();

            CreateMap<wsSubscribeResult, SubscribeResult>()
                .ReverseMap();

            CreateMap<wsUnsubscriptionResult, UnsubscriptionResult>()
                .ReverseMap();

            CreateMap<wsGetChatMessageListResult, GetChatMessageListResult>()
                .ReverseMap();

            CreateMap<wsGetMessageResult, GetMessageResult>()
                .ReverseMap();

            CreateMap<wsSetOnlineStateResult, SetOnlineStateResult>()
                .ReverseMap();

            CreateMap<wsGetOnlineStateResult, GetOnlineStateResult>()
                .ReverseMap();

            CreateMap<wsSetChatHistoryResult, SetChatHistoryResult>()
                .ReverseMap();

            CreateMap<wsGetChatsWithUnreadMessagesResult, GetChatsWithUnreadMessagesResult>()
                .ReverseMap();

            CreateMap<wsSetChatReadStateResult, SetChatReadStateResult>()
                .ReverseMap();

            CreateMap<wsGetUnreadMessagesResult, GetUnreadMessagesResult>()
                .ReverseMap();

            CreateMap<wsUploadFileResult, UploadFileResult>()
                .ReverseMap();

            CreateMap<wsDownloadFileResult, DownloadFileResult>()
                .ReverseMap();

            CreateMap<wsUpdateAccountResult, UpdateAccountResult>()
                .ReverseMap();

            // The two calls register the two directions separately with no member rules, which has
            // the same effect as one CreateMap with ReverseMap.
            CreateMap<AdditionalOrderInformation, wsAdditionalOrderInformation>();
            CreateMap<wsAdditionalOrderInformation, AdditionalOrderInformation>();

            CreateMap<wsAdditionalOrderInformationEntry, AdditionalOrderInformationEntry>()
                .ReverseMap();

            // The template is mapped server-to-client with plain name matching; the
            // client-to-server map is a separate call that names IsActivated explicitly, and that
            // rule copies the member under the same name.
            CreateMap<wsAdditionalOrderInformationTemplate, AdditionalOrderInformationTemplate>();

            CreateMap<AdditionalOrderInformationTemplate, wsAdditionalOrderInformationTemplate>()
                .ForMember(dest => dest.IsActivated, opt => opt.MapFrom(src => src.IsActivated));

            // The template list, save-entries and delete-entry results follow the same layout: a
            // plain server-to-client map, then a separate reverse map that names
            // OperationSuccessful, which matches the member of the same name.
            CreateMap<wsGetAdditionalOrderInformationTemplateListResult, GetAdditionalOrderInformationTemplateListResult>();

            CreateMap<GetAdditionalOrderInformationTemplateListResult, wsGetAdditionalOrderInformationTemplateListResult>()
                .ForMember(dest => dest.OperationSuccessful, opt => opt.MapFrom(src => src.OperationSuccessful));

            CreateMap<wsSaveAdditionalOrderInformationEntriesResult, SaveAdditionalOrderInformationEntriesResult>();

            CreateMap<SaveAdditionalOrderInformationEntriesResult, wsSaveAdditionalOrderInformationEntriesResult>()
                .ForMember(dest => dest.OperationSuccessful, opt => opt.MapFrom(src => src.OperationSuccessful));

            CreateMap<wsDeleteAdditionalOrderInformationEntryResult, DeleteAdditionalOrderInformationEntryResult>();

            CreateMap<DeleteAdditionalOrderInformationEntryResult, wsDeleteAdditionalOrderInformationEntryResult>()
                .ForMember(dest => dest.OperationSuccessful, opt => opt.MapFrom(src => src.OperationSuccessful));

            CreateMap<ImageCatalog, wsImageCatalog>()
                .ReverseMap();
            #endregion
            #region RestApiModels
            // Maps for the server's REST web service models, reached through the RestModels alias.
            // From here on, many types are written as two one-way maps with different member rules
            // instead of one ReverseMap.
            CreateMap<RestModels.CreateFollowUpOrderResultCode, Model.Enum.CreateFollowUpOrderResultCode>()
                .ReverseMap();

            CreateMap<RestModels.AddRedirectedOrderToCartResultCode, Model.Enum.AddRedirectedOrderToCartResultCode>()
                .ReverseMap();

            CreateMap<RestModels.UserRole, Model.Enum.UserRole>()
                .ReverseMap();

            // The REST login result calls the member UserRole and the client calls it UserType;
            // ReverseMap writes UserType back into UserRole.
            CreateMap<RestModels.UserLoginResult, Model.Results.UserLoginResult>()
                .ForMember(dest => dest.UserType, opt => opt.MapFrom(src => src.UserRole))
                .ReverseMap();

            CreateMap<RestModels.CreateRedirectedOrderResult, Model.Results.CreateRedirectedOrderResult>()
                .ReverseMap();

            // The explicit rule names the same member on both sides, so it copies exactly what
            // name matching would copy. If the REST list holds FlatPortalClientOrder items, each
            // one is built through the converter registered further down.
            CreateMap<RestModels.GetFlatPortalClientOrderListResult, Model.Results.GetFlatPortalClientOrderListResult>()
                .ForMember(dest => dest.Orders, opt => opt.MapFrom(src => src.Orders))
                .ReverseMap();

            CreateMap<RestModels.GetChatResult, Model.Results.GetChatResult>()
                .ReverseMap();

            CreateMap<RestModels.GetChatOrdersResult, Model.Results.GetChatOrdersResult>()
                .ForMember(dest => dest.Chats, opt => opt.MapFrom(src => src.Chats))
                .ReverseMap();

            CreateMap<RestModels.AddRedirectedOrderToCartResult, Model.Results.AddRedirectedOrderToCartResult>()
                .ReverseMap();

            // As with the order list, Order is copied member to member under the same name, and
            // the nested order is mapped through the REST order pair below.
            CreateMap<RestModels.GetOrderResult, Model.Results.GetOrderResult>()
                .ForMember(dest => dest.Order, opt => opt.MapFrom(src => src.Order))
                .ReverseMap();

            CreateMap<RestModels.GetReceiverIconResult, Model.Results.GetReceiverIconResult>()
                .ReverseMap();

            CreateMap<RestModels.GetMessagingUserResult, Model.Results.GetMessagingUserResult>()
                .ReverseMap();

            // The dentist record becomes a client Company: CustomerName fills Name, Language fills
            // LanguageCode, CustomerState fills State, FavoriteLabs fills FavoriteReceivers and
            // AlwaysAnonymize fills AnonymizePatientByDefault. ReverseMap turns these plain member
            // accesses around, so a Company mapped back writes Name into CustomerName and so on.
            // CompanyImage stays at its default. The list members Offerings, Services,
            // MaterialClasses, RestorationTypes and Shades go through the item pairs registered in
            // the Models region.
            CreateMap<wsDentist, Model.Company>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.CustomerName))
                .ForMember(dest => dest.Market, opt => opt.MapFrom(src => src.Market))
                .ForMember(dest => dest.FavoriteReceivers, opt => opt.MapFrom(src => src.FavoriteLabs))
                .ForMember(dest => dest.LanguageCode, opt => opt.MapFrom(src => src.Language))
                .ForMember(dest => dest.OrderCount, opt => opt.MapFrom(src => src.OrderCount))
                .ForMember(dest => dest.ChatUserList, opt => opt.MapFrom(src => src.ChatUserList))
                .ForMember(dest => dest.Listrange, opt => opt.MapFrom(src => src.Listrange))
                .ForMember(dest => dest.DownloadCaseFileSpeculative, opt => opt.MapFrom(src => src.DownloadCaseFileSpeculative))
                .ForMember(dest => dest.EmailAddress, opt => opt.MapFrom(src => src.EmailAddress))
                .ForMember(dest => dest.FaxNumber, opt => opt.MapFrom(src => src.FaxNumber))
                .ForMember(dest => dest.InfiniDentPassword, opt => opt.MapFrom(src => src.InfiniDentPassword))
                .ForMember(dest => dest.InfiniDentUsername, opt => opt.MapFrom(src => src.InfiniDentUsername))
                .ForMember(dest => dest.OnlineState, opt => opt.MapFrom(src => src.OnlineState))
                .ForMember(dest => dest.State, opt => opt.MapFrom(src => src.CustomerState))
                .ForMember(dest => dest.OnlineState, opt => opt.MapFrom(src => src.OnlineState))
                .ForMember(dest => dest.TesterGroup, opt => opt.MapFrom(src => src.TesterGroup))
                .ForMember(dest => dest.TimezoneId, opt => opt.MapFrom(src => src.TimezoneId))
                .ForMember(dest => dest.Website, opt => opt.MapFrom(src => src.Website))
                .ForMember(dest => dest.AnalyticsEnabled, opt => opt.MapFrom(src => src.AnalyticsEnabled))
                .ForMember(dest => dest.ExternalPartner, opt => opt.MapFrom(src => src.ExternalPartner))
                .ForMember(dest => dest.CompanyImage, opt => opt.Ignore())
                .ForMember(dest => dest.Offerings, opt => opt.MapFrom(src => src.Offerings))
                .ForMember(dest => dest.Services, opt => opt.MapFrom(src => src.Services))
                .ForMember(dest => dest.MaterialClasses, opt => opt.MapFrom(src => src.MaterialClasses))
                .ForMember(dest => dest.RestorationTypes, opt => opt.MapFrom(src => src.RestorationTypes))
                .ForMember(dest => dest.Shades, opt => opt.MapFrom(src => src.Shades))
                .ForMember(dest => dest.AnonymizePatientByDefault, opt => opt.MapFrom(src => src.AlwaysAnonymize))
                .ReverseMap();

            // A one-way map from the full server order: unlike the flat order, it fills
            // restorations, patient, comments and the other same-named members, and ignores only
            // upload info, patient name and internal id, follow-up numbers, contractor, purchaser,
            // original purchaser, preselected lab, application user and additional entries.
            CreateMap<wsOrder, Model.Order>()
                .ForMember(dest => dest.OrderUploadInfo, opt => opt.Ignore())
                .ForMember(dest => dest.PatientName, opt => opt.Ignore())
                .ForMember(dest => dest.PatientInternalId, opt => opt.Ignore())
                .ForMember(dest => dest.FollowUpOrderNumberString, opt => opt.Ignore())
                .ForMember(dest => dest.PreselectedExternalFavoriteLabId, opt => opt.Ignore())
                .ForMember(dest => dest.Contractor, opt => opt.Ignore())
                .ForMember(dest => dest.Purchaser, opt => opt.Ignore())
                .ForMember(dest => dest.OriginalPurchaser, opt => opt.Ignore())
                .ForMember(dest => dest.ApplicationUserName, opt => opt.Ignore())
                .ForMember(dest => dest.ApplicationUserId, opt => opt.Ignore())
                .ForMember(dest => dest.AdditionalOrderInformationEntries, opt => opt.Ignore());

            // The REST order differs from wsOrder in what it keeps: Purchaser is filled here,
            // while OriginalOrderUid is ignored, so the two order sources leave different members
            // at their defaults.
            CreateMap<RestModels.Order, Model.Order>()
                .ForMember(dest => dest.OrderUploadInfo, opt => opt.Ignore())
                .ForMember(dest => dest.PatientName, opt => opt.Ignore()) 
                .ForMember(dest => dest.PatientInternalId, opt => opt.Ignore()) 
                .ForMember(dest => dest.FollowUpOrderNumberString, opt => opt.Ignore()) 
                .ForMember(dest => dest.OriginalOrderUid, opt => opt.Ignore()) 
                .ForMember(dest => dest.OriginalPurchaser, opt => opt.Ignore()) 
                .ForMember(dest => dest.PreselectedExternalFavoriteLabId, opt => opt.Ignore()) 
                .ForMember(dest => dest.Contractor, opt => opt.Ignore()) 
                .ForMember(dest => dest.ApplicationUserName, opt => opt.Ignore()) 
                .ForMember(dest => dest.ApplicationUserId, opt => opt.Ignore()) 
                .ForMember(dest => dest.AdditionalOrderInformationEntries, opt => opt.Ignore()); 

            // The reverse of the REST order map is written separately rather than with ReverseMap,
            // so it has its own ignore list: OriginalOrderUid, FollowUpOrderNumbers, Receiver and
            // the additional-entries member get no value from the client Order.
            CreateMap<Model.Order, RestModels.Order>()
                .ForMember(dest => dest.OriginalOrderUid, opt => opt.Ignore())
                .ForMember(dest => dest.FollowUpOrderNumbers, opt => opt.Ignore())
                .ForMember(dest => dest.Receiver, opt => opt.Ignore())
                .ForMember(dest => dest.AdditonAdditionalOrderInformationEntries, opt => opt.Ignore());

            // This pair has no member rules; ConvertUsing hands the whole construction of the
            // Order to the converter type, so changes to flat order fields belong there and not in
            // a ForMember here.
            CreateMap<RestModels.FlatPortalClientOrder, Model.Order>().ConvertUsing<FlatPortalClientOrderToOrderTypeConverter>();

            // Building a flat REST order from a client Order fills only the members matched by
            // name. Receiver and purchaser names and ids, indications, teeth, original order and
            // follow-up numbers are ignored and stay at their defaults.
            CreateMap<Model.Order, RestModels.FlatPortalClientOrder>()
                .ForMember(dest => dest.ReceiverName, opt => opt.Ignore())
                .ForMember(dest => dest.PurchaserName, opt => opt.Ignore())
                .ForMember(dest => dest.Indications, opt => opt.Ignore())
                .ForMember(dest => dest.Teeth, opt => opt.Ignore())
                .ForMember(dest => dest.OriginalOrder, opt => opt.Ignore())
                .ForMember(dest => dest.PurchaserUid, opt => opt.Ignore())
                .ForMember(dest => dest.ReceiverUid, opt => opt.Ignore())
                .ForMember(dest => dest.FollowUpOrderNumbers, opt => opt.Ignore());

            // GetFavoriteReceiversSelectListResult has two server sources: this REST result,
            // mapped both ways, and wsGetFavoriteLabsSelectListResult at the end of the profile,
            // which is mapped one way with LabList renamed.
            CreateMap<RestModels.GetFavoriteReceiversSelectListResult, Model.Results.GetFavoriteReceiversSelectListResult>()
                .ReverseMap();

            // A REST customer becomes a client Company with CompanyName filling Name and
            // CustomerState filling State; FavoriteLabs goes to FavoriteReceivers. CompanyImage
            // stays at its default.
            CreateMap<RestModels.Customer, Model.Company>()
                .ForMember(dest => dest.ChatUserList, opt => opt.MapFrom(src => src.ChatUserList))
                .ForMember(dest => dest.FavoriteReceivers, opt => opt.MapFrom(src => src.FavoriteLabs))
                .ForMember(dest => dest.CompanyImage, opt => opt.Ignore())
                .ForMember(dest => dest.Offerings, opt => opt.MapFrom(src => src.Offerings))
                .ForMember(dest => dest.Services, opt => opt.MapFrom(src => src.Services))
                .ForMember(dest => dest.OrderCount, opt => opt.MapFrom(src => src.OrderCount))
                .ForMember(dest => dest.Market, opt => opt.MapFrom(src => src.Market))
                .ForMember(dest => dest.IsConnectionStatusValid, opt => opt.MapFrom(src => src.IsConnectionStatusValid))
                .ForMember(dest => dest.State, opt => opt.MapFrom(src => src.CustomerState))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.CompanyName));

            // The reverse is written separately: it renames FavoriteReceivers, State and Name back
            // to the REST names and fills every other member by name, with none ignored.
            CreateMap<Model.Company, RestModels.Customer>()
                .ForMember(dest => dest.FavoriteLabs, opt => opt.MapFrom(src => src.FavoriteReceivers))
                .ForMember(dest => dest.CustomerState, opt => opt.MapFrom(src => src.State))
                .ForMember(dest => dest.CompanyName, opt => opt.MapFrom(src => src.Name));

            // The complete customer record also uses CompanyName and CustomerState for Name and
            // State; unlike the plain customer map it does not rename favorite labs, offerings or
            // services explicitly, so those copy only if the names match.
            CreateMap<RestModels.CustomerComplete, Model.Company>()
                .ForMember(dest => dest.CompanyImage, opt => opt.Ignore())
                .ForMember(dest => dest.ChatUserList, opt => opt.MapFrom(src => src.ChatUserList))
                .ForMember(dest => dest.OnlineState, opt => opt.MapFrom(src => src.OnlineState))
                .ForMember(dest => dest.AnalyticsEnabled, opt => opt.MapFrom(src => src.AnalyticsEnabled))
                .ForMember(dest => dest.IsConnectionStatusValid, opt => opt.MapFrom(src => src.IsConnectionStatusValid))
                .ForMember(dest => dest.State, opt => opt.MapFrom(src => src.CustomerState))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.CompanyName));

            // Writing a complete customer from a Company adds Language from LanguageCode and
            // copies Distance, besides the state and name renames.
            CreateMap<Model.Company, RestModels.CustomerComplete>()
                .ForMember(dest => dest.CustomerState, opt => opt.MapFrom(src => src.State))
                .ForMember(dest => dest.CompanyName, opt => opt.MapFrom(src => src.Name))
                .ForMember(dest => dest.Distance, opt => opt.MapFrom(src => src.Distance))
                .ForMember(dest => dest.Language, opt => opt.MapFrom(src => src.LanguageCode));

            // The REST result calls the record Customer and the client result calls it Company;
            // the record itself goes through the complete-customer pair above, and the separate
            // reverse map below restores the REST names.
            CreateMap<RestModels.GetCustomerCompleteResult, Model.Results.GetCompanyResult>()
                .ForMember(dest => dest.Company, opt => opt.MapFrom(src => src.Customer));

            CreateMap<Model.Results.GetCompanyResult, RestModels.GetCustomerCompleteResult>()
                .ForMember(dest => dest.Customer, opt => opt.MapFrom(src => src.Company))
                .ForMember(dest => dest.OperationSuccessful, opt => opt.MapFrom(src => src.OperationSuccessful));

            // The user detail result copies User and OperationSuccessful under the same names; the
            // nested user goes through the wsUserComplete map below when the member types match.
            CreateMap<wsGetUserDetailResult, Model.Results.GetUserDetailResult>()
                .ForMember(dest => dest.User, opt => opt.MapFrom(src => src.User))
                .ForMember(dest => dest.OperationSuccessful, opt => opt.MapFrom(src => src.OperationSuccessful));

            // Company comes from Customer, State from UserState and LastSelectedFavoriteReceiverId
            // from LastSelectedFavoriteLabId, while Market and LastSelectedReceivers stay at their
            // defaults. The ForSourceMember entries only exclude the listed server members from
            // source-side validation; they neither map nor block them, so any of them with a
            // same-named User member is still copied by convention.
            CreateMap<wsUserComplete, User>()
                .ForMember(dest => dest.Market, opt => opt.Ignore())
                .ForMember(dest => dest.LastSelectedReceivers, opt => opt.Ignore())
                .ForMember(dest => dest.Company, opt => opt.MapFrom(src => src.Customer))
                .ForMember(dest => dest.State, opt => opt.MapFrom(src => src.UserState))
                .ForMember(dest => dest.LastSelectedFavoriteReceiverId, opt => opt.MapFrom(src => src.LastSelectedFavoriteLabId))
                .ForSourceMember(src => src.LastSelectedMaterialClasses, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.LastSelectedLabs, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.SignatureCertificatePassword, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.SignatureCertificateUid, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.SignatureFileUid, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.SignatureText, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.UseSignature, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.LastSelectedLabs, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.LastSelectedFavoriteLabId, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.LastSelectedLabs, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.LastSelectedRestorationTypes, opt => opt.DoNotValidate())
                .ForSourceMember(src => src.LastSelectedShades, opt => opt.DoNotValidate());

            // The plain server customer becomes a Company with CustomerName as Name and
            // CustomerState as State, and with the lab profile lists copied; its Uid is only
            // excluded from source validation, not dropped. No reverse is registered.
            CreateMap<wsCustomer, Model.Company>()
                .ForMember(dest => dest.State, opt => opt.MapFrom(src => src.CustomerState))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.CustomerName))
                .ForMember(dest => dest.ChatUserList, opt => opt.MapFrom(src => src.ChatUserList))
                .ForMember(dest => dest.ExternalPartner, opt => opt.MapFrom(src => src.ExternalPartner))
                .ForMember(dest => dest.FavoriteReceivers, opt => opt.MapFrom(src => src.FavoriteLabs))
                .ForMember(dest => dest.Market, opt => opt.MapFrom(src => src.Market))
                .ForMember(dest => dest.OrderCount, opt => opt.MapFrom(src => src.OrderCount))
                .ForMember(dest => dest.CompanyImage, opt => opt.Ignore())
                .ForMember(dest => dest.Offerings, opt => opt.MapFrom(src => src.Offerings))
                .ForMember(dest => dest.Services, opt => opt.MapFrom(src => src.Services))
                .ForMember(dest => dest.MaterialClasses, opt => opt.MapFrom(src => src.MaterialClasses))
                .ForMember(dest => dest.RestorationTypes, opt => opt.MapFrom(src => src.RestorationTypes))
                .ForMember(dest => dest.Shades, opt => opt.MapFrom(src => src.Shades))
                .ForSourceMember(src => src.Uid, opt => opt.DoNotValidate());

            // The REST user names its company Customer and its language Language; these fill
            // Company and LanguageCode on the client User, and the other members copy by name.
            CreateMap<RestModels.User, User>()
                .ForMember(dest => dest.Company, opt => opt.MapFrom(src => src.Customer))
                .ForMember(dest => dest.LanguageCode, opt => opt.MapFrom(src => src.Language))
                .ForMember(dest => dest.Listrange, opt => opt.MapFrom(src => src.Listrange))
                .ForMember(dest => dest.Timezone, opt => opt.MapFrom(src => src.Timezone));

            // Written separately from the forward map: besides renaming Company and LanguageCode
            // back, it lists the signature, market and last-selected members with same-name rules,
            // which copy exactly what name matching would.
            CreateMap<Model.User, RestModels.User>()
                .ForMember(dest => dest.Customer, opt => opt.MapFrom(src => src.Company))
                .ForMember(dest => dest.Language, opt => opt.MapFrom(src => src.LanguageCode))
                .ForMember(dest => dest.UseSignature, opt => opt.MapFrom(src => src.UseSignature))
                .ForMember(dest => dest.SignatureText, opt => opt.MapFrom(src => src.SignatureText))
                .ForMember(dest => dest.SignatureFileUid, opt => opt.MapFrom(src => src.SignatureFileUid))
                .ForMember(dest => dest.SignatureCertificateUid, opt => opt.MapFrom(src => src.SignatureCertificateUid))
                .ForMember(dest => dest.SignatureCertificatePassword, opt => opt.MapFrom(src => src.SignatureCertificatePassword))
                .ForMember(dest => dest.Market, opt => opt.MapFrom(src => src.Market))
                .ForMember(dest => dest.LastSelectedReceivers, opt => opt.MapFrom(src => src.LastSelectedReceivers))
                .ForMember(dest => dest.LastSelectedMaterialClasses, opt => opt.MapFrom(src => src.LastSelectedMaterialClasses))
                .ForMember(dest => dest.LastSelectedRestorationTypes, opt => opt.MapFrom(src => src.LastSelectedRestorationTypes))
                .ForMember(dest => dest.LastSelectedShades, opt => opt.MapFrom(src => src.LastSelectedShades));

            // Hash copies Uid to Uid; the explicit rule matches name matching, and ReverseMap adds
            // the client-to-REST direction.
            CreateMap<RestModels.Hash, Hash>()
                .ForMember(dest => dest.Uid, opt => opt.MapFrom(src => src.Uid))
                .ReverseMap();

            // The complete REST user renames UserState to State and Customer to Company; the
            // reverse below writes them back and lists the signature and last-selected members
            // under the same names.
            CreateMap<RestModels.UserComplete, User>()
                .ForMember(dest => dest.State, opt => opt.MapFrom(src => src.UserState))
                .ForMember(dest => dest.Company, opt => opt.MapFrom(src => src.Customer));

            CreateMap<Model.User, RestModels.UserComplete>()
                .ForMember(dest => dest.UserState, opt => opt.MapFrom(src => src.State))
                .ForMember(dest => dest.UseSignature, opt => opt.MapFrom(src => src.UseSignature))
                .ForMember(dest => dest.SignatureText, opt => opt.MapFrom(src => src.SignatureText))
                .ForMember(dest => dest.SignatureFileUid, opt => opt.MapFrom(src => src.SignatureFileUid))
                .ForMember(dest => dest.SignatureCertificateUid, opt => opt.MapFrom(src => src.SignatureCertificateUid))
                .ForMember(dest => dest.SignatureCertificatePassword, opt => opt.MapFrom(src => src.SignatureCertificatePassword))
                .ForMember(dest => dest.LastSelectedMaterialClasses, opt => opt.MapFrom(src => src.LastSelectedMaterialClasses))
                .ForMember(dest => dest.LastSelectedRestorationTypes, opt => opt.MapFrom(src => src.LastSelectedRestorationTypes))
                .ForMember(dest => dest.LastSelectedShades, opt => opt.MapFrom(src => src.LastSelectedShades))
                .ForMember(dest => dest.LastSelectedReceivers, opt => opt.MapFrom(src => src.LastSelectedReceivers))
                .ForMember(dest => dest.Customer, opt => opt.MapFrom(src => src.Company));

            // Initiator and UserIsReceiverOfOrder are named explicitly but copy under the same
            // names, so ReverseMap handles both directions by plain matching.
            CreateMap<RestModels.Chat, Chat>()
                .ForMember(dest => dest.Initiator, opt => opt.MapFrom(src => src.Initiator))
                .ForMember(dest => dest.UserIsReceiverOfOrder, opt => opt.MapFrom(src => src.UserIsReceiverOfOrder))
                .ReverseMap();

            // A REST messaging user renames UserState to State and Customer to Company; Avatar
            // stays at its default after mapping.
            CreateMap<RestModels.MessagingUser, Model.MessagingUser>()
                .ForMember(dest => dest.State, opt => opt.MapFrom(src => src.UserState))
                .ForMember(dest => dest.LastSelectedFavoriteReceiverId, opt => opt.MapFrom(src => src.LastSelectedFavoriteReceiverId))
                .ForMember(dest => dest.SavePasswordForSubmit, opt => opt.MapFrom(src => src.SavePasswordForSubmit))
                .ForMember(dest => dest.Company, opt => opt.MapFrom(src => src.Customer))
                .ForMember(dest => dest.Avatar, opt => opt.Ignore());

            // The reverse writes State back into UserState and Company into Customer; the other
            // listed members keep their names.
            CreateMap<Model.MessagingUser, RestModels.MessagingUser>()
                .ForMember(dest => dest.UserState, opt => opt.MapFrom(x => x.State))
                .ForMember(dest => dest.UseSignature, opt => opt.MapFrom(src => src.UseSignature))
                .ForMember(dest => dest.SignatureText, opt => opt.MapFrom(src => src.SignatureText))
                .ForMember(dest => dest.SignatureFileUid, opt => opt.MapFrom(src => src.SignatureFileUid))
                .ForMember(dest => dest.SignatureCertificateUid, opt => opt.MapFrom(src => src.SignatureCertificateUid))
                .ForMember(dest => dest.SignatureCertificatePassword, opt => opt.MapFrom(src => src.SignatureCertificatePassword))
                .ForMember(dest => dest.LastSelectedMaterialClasses, opt => opt.MapFrom(src => src.LastSelectedMaterialClasses))
                .ForMember(dest => dest.LastSelectedRestorationTypes, opt => opt.MapFrom(src => src.LastSelectedRestorationTypes))
                .ForMember(dest => dest.LastSelectedShades, opt => opt.MapFrom(src => src.LastSelectedShades))
                .ForMember(dest => dest.LastSelectedReceivers, opt => opt.MapFrom(src => src.LastSelectedReceivers))
                .ForMember(dest => dest.Customer, opt => opt.MapFrom(src => src.Company));

            CreateMap<wsImageCatalog, ImageCatalog>()
                .ReverseMap();

            CreateMap<wsAddImageCatalogsResult, AddImageCatalogsResult>()
                .ReverseMap();

            // The lab record becomes a Company: LabName fills Name, Address fills BillingAddress
            // and Address1 fills ShippingAddress, so the two client addresses come from two
            // separate server addresses. Language fills LanguageCode, CustomerState fills State
            // and AlwaysAnonymize fills AnonymizePatientByDefault. This map has no reverse.
            CreateMap<wsLab, Model.Company>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.LabName))
                .ForMember(dest => dest.BillingAddress, opt => opt.MapFrom(src => src.Address))
                .ForMember(dest => dest.ChatUserList, opt => opt.MapFrom(src => src.ChatUserList))
                .ForMember(dest => dest.State, opt => opt.MapFrom(src => src.CustomerState))
                .ForMember(dest => dest.DownloadCaseFileSpeculative, opt => opt.MapFrom(src => src.DownloadCaseFileSpeculative))
                .ForMember(dest => dest.EmailAddress, opt => opt.MapFrom(src => src.EmailAddress))
                .ForMember(dest => dest.FavoriteReceivers, opt => opt.MapFrom(src => src.FavoriteLabs))
                .ForMember(dest => dest.FaxNumber, opt => opt.MapFrom(src => src.FaxNumber))
                .ForMember(dest => dest.InfiniDentPassword, opt => opt.MapFrom(src => src.InfiniDentPassword))
                .ForMember(dest => dest.InfiniDentUsername, opt => opt.MapFrom(src => src.InfiniDentUsername))
                .ForMember(dest => dest.IsConnectionStatusValid, opt => opt.MapFrom(src => src.IsConnectionStatusValid))
                .ForMember(dest => dest.LanguageCode, opt => opt.MapFrom(src => src.Language))
                .ForMember(dest => dest.Listrange, opt => opt.MapFrom(src => src.Listrange))
                .ForMember(dest => dest.OnlineState, opt => opt.MapFrom(src => src.OnlineState))
                .ForMember(dest => dest.PhoneNumber, opt => opt.MapFrom(src => src.PhoneNumber))
                .ForMember(dest => dest.ShippingAddress, opt => opt.MapFrom(src => src.Address1))
                .ForMember(dest => dest.TesterGroup, opt => opt.MapFrom(src => src.TesterGroup))
                .ForMember(dest => dest.TimezoneId, opt => opt.MapFrom(src => src.TimezoneId))
                .ForMember(dest => dest.Website, opt => opt.MapFrom(src => src.Website))
                .ForMember(dest => dest.AnalyticsEnabled, opt => opt.MapFrom(src => src.AnalyticsEnabled))
                .ForMember(dest => dest.Market, opt => opt.MapFrom(src => src.Market))
                .ForMember(dest => dest.OrderCount, opt => opt.MapFrom(src => src.OrderCount))
                .ForMember(dest => dest.CompanyImage, opt => opt.Ignore())
                .ForMember(dest => dest.Offerings, opt => opt.MapFrom(src => src.Offerings))
                .ForMember(dest => dest.Services, opt => opt.MapFrom(src => src.Services))
                .ForMember(dest => dest.AnonymizePatientByDefault, opt => opt.MapFrom(src => src.AlwaysAnonymize));

            // The dentist and lab lookups of the customer service. The complete records carry no
            // chat users, online state or analytics flag, so those stay unset; Lab's FavoriteLabs
            // holds the distance.
            CreateMap<wsGetDentistCompleteResult, GetDentistResult>();

            CreateMap<wsGetLabCompleteResult, GetLabResult>();

            // Besides the chat, online and analytics members, the complete dentist map also leaves
            // the InfiniDent user name and password unset, which the complete lab map does not.
            CreateMap<wsDentistComplete, Dentist>()
                .ForMember(dest => dest.ChatUserList, opt => opt.Ignore())
                .ForMember(dest => dest.OnlineState, opt => opt.Ignore())
                .ForMember(dest => dest.AnalyticsEnabled, opt => opt.Ignore())
                .ForMember(dest => dest.InfiniDentUsername, opt => opt.Ignore())
                .ForMember(dest => dest.InfiniDentPassword, opt => opt.Ignore());

            CreateMap<wsLabComplete, Lab>()
                .ForMember(dest => dest.FavoriteLabs, opt => opt.MapFrom(src => src.Distance))
                .ForMember(dest => dest.CompanyImage, opt => opt.Ignore())
                .ForMember(dest => dest.ChatUserList, opt => opt.Ignore())
                .ForMember(dest => dest.OnlineState, opt => opt.Ignore())
                .ForMember(dest => dest.AnalyticsEnabled, opt => opt.Ignore());

            // A dentist's favorite labs come as customer records, without the lab profile lists
            // and partner data.
            CreateMap<wsCustomerComplete, Lab>()
                .ForMember(dest => dest.FavoriteLabs, opt => opt.MapFrom(src => src.Distance))
                .ForMember(dest => dest.CompanyImage, opt => opt.Ignore())
                .ForMember(dest => dest.ChatUserList, opt => opt.Ignore())
                .ForMember(dest => dest.OnlineState, opt => opt.Ignore())
                .ForMember(dest => dest.AnalyticsEnabled, opt => opt.Ignore())
                .ForMember(dest => dest.MaterialClasses, opt => opt.Ignore())
                .ForMember(dest => dest.RestorationTypes, opt => opt.Ignore())
                .ForMember(dest => dest.Shades, opt => opt.Ignore())
                .ForMember(dest => dest.ExternalPartner, opt => opt.Ignore())
                .ForMember(dest => dest.ExternalUid, opt => opt.Ignore());

            // The favorite labs select list fills the client ReceiverList from LabList, one way
            // only; its items convert through whatever pair matches their types.
            CreateMap<wsGetFavoriteLabsSelectListResult, Model.Results.GetFavoriteReceiversSelectListResult>()
                 .ForMember(dest => dest.ReceiverList, opt => opt.MapFrom(src => src.LabList));

            #endregion
        }
    }
}
