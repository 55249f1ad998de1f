/*
 * Registers the AutoMapper maps that translate portal interface types into this client's domain
 * model and, for most enums, back again. Orders, restorations and patients go through dedicated
 * type converters, while login data, files and favourite labs are mapped member by member with a
 * few computed or skipped members. A company is first turned into a favourite-receivers object,
 * which is then mapped by name onto the portal's favourite-lab type. The maps take effect only
 * once the profile has been added to an AutoMapper configuration.
 */
using System;
using System.IO;
using System.Linq;
using AutoMapper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.RuntimeData;
using SiCommonPortalInterface;
using SiCommonPortalInterface.PortalOrder;
using static SiCommonPortalInterface.SiSPortalMessageBoxData;
using Company = Evvovik.PortalClient.Domain.Model.Company;
using File = Evvovik.PortalClient.Domain.Model.File;
using LabProfileMaterialClass = Evvovik.PortalClient.Domain.Model.LabProfileMaterialClass;
using LabProfileRestorationType = Evvovik.PortalClient.Domain.Model.LabProfileRestorationType;
using LabProfileShade = Evvovik.PortalClient.Domain.Model.LabProfileShade;
using LanreLixPortalFavoriteLab = SiCommonPortalInterface.LanreLixPortalFavoriteLab;
using LanreLixPortalOrder = SiCommonPortalInterface.PortalOrder.LanreLixPortalOrder;
using LanreLixPortalUserLoginData = SiCommonPortalInterface.LanreLixPortalUserLoginData;
using SiEPortalClientType = SiCommonPortalInterface.SiEPortalClientType;
using SiEPortalCommonContextMessage = SiCommonPortalInterface.SiEPortalCommonContextMessage;
using SiEPortalOrderStatus = SiCommonPortalInterface.SiEPortalOrderStatus;
using SiEPortalStepMenuItemFunction = SiCommonPortalInterface.SiEPortalStepMenuItemFunction;
using SiEPortalUserContextMessage = SiCommonPortalInterface.SiEPortalUserContextMessage;
using SiEPortalUserRole = SiCommonPortalInterface.SiEPortalUserRole;
using SiSPortalComFileInfo = SiCommonPortalInterface.PortalOrder.LanreLixPortalOrder.SiSPortalComFileInfo;
using SiSPortalComPatientInfo = SiCommonPortalInterface.PortalOrder.LanreLixPortalOrder.SiSPortalComPatientInfo;
using SiSPortalComRestorationInfo = SiCommonPortalInterface.PortalOrder.LanreLixPortalOrder.SiSPortalComRestorationInfo;
using UserRole = Evvovik.PortalClient.Domain.Model.Enum.UserRole;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// AutoMapper profile, so the maps below take effect only through a configuration that includes
    /// it.
    /// </summary>
    public class NovaProfile : Profile
    {
         /// <summary>
         /// Every map is declared here; AutoMapper reads them when the configuration is built, not
         /// when this constructor runs.
         /// </summary>
         public NovaProfile()
        {
            // ConvertUsing hands the whole conversion to the converter type, so AutoMapper does
            // none of its own member matching for these three pairs.
            CreateMap<SiSPortalComRestorationInfo, Restoration>()
                .ConvertUsing<SiSPortalComRestorationInfoTypeConverter>();

            CreateMap<LanreLixPortalOrder, Order>()
                .ConvertUsing<LanreLixPortalOrderTypeConverter>();

            CreateMap<SiSPortalComPatientInfo, Patient>()
                .ConvertUsing<SiSPortalComPatientInfoTypeConverter>();

            // The portal sends the role as the portal enum, so it goes through the enum map to
            // UserRole below.
            CreateMap<LanreLixPortalUserLoginData, LoginData>()
                .ForMember(x => x.UserRole, opt =>
                {
                    // Because the enum map for roles is registered later in this constructor,
                    // AutoMapper uses it here to turn the portal value into the domain role.
                    opt.MapFrom(src => src.UserRole);
                });

          

            // ReverseMap also registers domain-to-portal, so a domain status can be turned back
            // into the portal enum with the same profile.
            CreateMap<SiEPortalOrderStatus, OrderStatus>()
                .ReverseMap();

            CreateMap<SiCommonPortalInterface.SiEPortal3DModelStatus, ModelStatus>()
                .ReverseMap();

            CreateMap<SiCommonPortalInterface.SiEPortalCaseStatus, CaseStatus>()
                .ReverseMap();

            CreateMap<SiCommonPortalInterface.SiEPortalRequestToDestroyResponse, RequestToDestroyResponse>()
                .ReverseMap();

            CreateMap<SiEPortalClientType, PortalClientType>()
                .ReverseMap();

            CreateMap<SiCommonPortalInterface.SiEPortalVisibilityMode, VisibilityMode>()
                .ReverseMap();

            CreateMap<SiEPortalCommonContextMessage, CommonContextMessage>()
                .ReverseMap();

            CreateMap<SiEPortalUserContextMessage, UserContextMessage>()
                .ReverseMap();

            // This pair is the enum map the LoginData role member relies on.
            CreateMap<SiEPortalUserRole, UserRole>()
                .ReverseMap();


            // FileName keeps only the last path segment while LocalFileName keeps the full string,
            // so "C:\cases\scan.stl" gives "scan.stl" and "C:\cases\scan.stl". FileType is set to
            // DentalCaseFile whatever the source holds. Each ignored member keeps whatever value
            // the new File starts with, and listing it stops configuration validation from
            // reporting it as unmapped.
            CreateMap<SiSPortalComFileInfo, File>()
                .ForMember(dest => dest.OnProgressChanged, opt => opt.Ignore())
                //Missing fields in dto      
                .ForMember(x => x.FileName, opt => opt.MapFrom(src => Path.GetFileName(src.m_sFileName)))
                .ForMember(x => x.Uid, opt => opt.Ignore())
                .ForMember(x => x.StorageFileNumber, opt => opt.Ignore())
                .ForMember(x => x.FileType, opt => opt.MapFrom(src => FileType.DentalCaseFile))
                .ForMember(x => x.FilePath, opt => opt.Ignore())
                .ForMember(x => x.StorageFileName, opt => opt.Ignore())
                .ForMember(x => x.StorageFilePath, opt => opt.Ignore())
                .ForMember(x => x.FileDate, opt => opt.Ignore())
                .ForMember(x => x.FileSize, opt => opt.Ignore())
                .ForMember(x => x.Checksum, opt => opt.Ignore())
                .ForMember(x => x.TransferProgress, opt => opt.Ignore())
                .ForMember(x => x.Thumbnail, opt => opt.Ignore())
                .ForMember(x => x.CurrentFileState, opt => opt.Ignore())

                .ForMember(x => x.LocalFileName, opt => opt.MapFrom(src => src.m_sFileName))
                .ForMember(dest => dest.RemainingTransferTimeDisplayString, opt => opt.Ignore())
                .ForMember(x => x.CancellationTokenSource, opt => opt.Ignore())
                .ForMember(x => x.ThumbnailLoaded, opt => opt.Ignore())
                .ForMember(dest => dest.DownloadingTask, opt => opt.Ignore())
                .ForMember(x => x.TransferredBytes, opt => opt.Ignore());


            CreateMap<SiEPortalClientType, PortalClientType>()
                .ReverseMap();

            CreateMap<SiEPortalStepMenuItemFunction, StepMenuItemFunction>()
                .ReverseMap();

           
            // The message-box enums are mapped in both directions, so portal dialog flags, results
            // and types can be passed to and from the domain.
            CreateMap<EPortalMessageBoxFlags, PortalMessageBoxFlags>()
                .ReverseMap();

            CreateMap<EPortalMessageBoxResult, PortalMessageBoxResult>()
                .ReverseMap();

            CreateMap<EPortalMessageBoxType, PortalMessageBoxType>()
                .ReverseMap();

            // Related collections are reduced to keys: material classes and shades to their
            // NovaBlockDbId, restoration types to their Name. Only shades are deduplicated, so
            // shade ids 7, 7, 9 give [7, 9], while repeated material-class ids are kept.
            CreateMap<Company, FavoriteReceiversJso>()
                .ForMember(x => x.MaterialClasses, opt => opt.MapFrom(src => src.MaterialClasses.Select(mc => mc.NovaBlockDbId).ToList()))
                .ForMember(x => x.RestorationTypes, opt => opt.MapFrom(src => src.RestorationTypes.Select(rt => rt.Name).ToList()))
                .ForMember(x => x.ShadeGuides, opt => opt.MapFrom(lab => lab.Shades.Select(s => s.NovaBlockDbId).Distinct().ToList()))
                .ForMember(x => x.Name, opt => opt.MapFrom(src => src.Name))
                .ForMember(x => x.ExternalUid, opt => opt.MapFrom(src => src.ExternalUid));

            // No members are configured, so AutoMapper fills the portal favourite lab from
            // FavoriteReceiversJso members with matching names only.
            CreateMap<FavoriteReceiversJso, LanreLixPortalFavoriteLab>();
        }

        /// <summary>
        /// Returns the runtime type name, so this profile is identified as "NovaProfile", and a
        /// subclass would use its own name.
        /// </summary>
        public override string ProfileName
        {
            get { return GetType().Name; }
        }
    }
}
