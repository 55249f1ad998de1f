/*
 * Sets up AutoMapper's global static mapper so web-service update records (WsSoftwareUpdate,
 * WsTranslation) become client SoftwareUpdate objects, and turns dongle license entries into
 * integer product codes. The static constructor runs Configure on first use of the class, and the
 * conversion methods rely on that mapping being in place.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Evvovik.DentalPortal.Common.Tools.WibuCodeMeterReader;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.DataConversion
{
    /// <summary>
    /// Helper of data conversion
    /// </summary>
    internal static class DataConvertHelper
    {
        #region Fields

        /// <summary>
        /// Set only after Configure has passed validation; the static constructor checks it before
        /// configuring.
        /// </summary>
        private static bool _alreadyConfigured;

        #endregion Fields

        #region Constructors

        static DataConvertHelper()
        {
            if (_alreadyConfigured)
            {
                return;
            }

            Configure();
        }

        #endregion Constructors

        #region Methods

        internal static void Configure()
        {
            Mapper.Initialize(cfg => {
            // SoftwareProduct is filled from the whole source object through the
            // WsSoftwareUpdate-to-SoftwareProductClient map below, so its Version comes from
            // GetVersionString and its Name from Product.
            cfg.CreateMap<WsSoftwareUpdate, SoftwareUpdate>()
                .ForMember(dest => dest.SoftwareProduct, opt =>
                    {
                        //-- all members are created by default, so no further action needed here
                        opt.MapFrom(src => src);
                    })
                .ForMember(dest => dest.Translations, opt =>
                    {
                        opt.MapFrom(src => src.Translations);
                    })
                .ForMember(dest => dest.UseBits, opt =>
                    {
                        opt.MapFrom(src => src.UseBits);
                    })
                .ForMember(dest => dest.UseHttp, opt =>
                    {
                        opt.MapFrom(src => src.UseHttp);
                    });
            cfg.CreateMap<WsTranslation, Translation>();
            cfg.CreateMap<WsSoftwareUpdate, SoftwareProductClient>()
                .ForMember(dest => dest.Version, opt => opt.MapFrom(src => src.GetVersionString()))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Product))
                .ForMember(dest => dest.ApplicationBaseDirectory, opt => opt.Ignore())
                .ForMember(dest => dest.JsonPayload, opt => opt.Ignore());
            });

            // Throws if any destination member is left unmapped, which is why
            // ApplicationBaseDirectory and JsonPayload are ignored explicitly.
            Mapper.AssertConfigurationIsValid();

            _alreadyConfigured = true;
        }

        internal static SoftwareUpdate ConvertToSoftwareUpdate(WsSoftwareUpdate update, SoftwareProductClient product)
        {
            var softwareUpdate = Mapper.Map<SoftwareUpdate>(update);
            // JsonPayload is ignored by the map, so it is copied from the given product here; a
            // null product throws.
            softwareUpdate.SoftwareProduct.JsonPayload = product.JsonPayload;
            return softwareUpdate;
        }

        internal static List<int> ConvertToLicenseEntryWrapper(IEnumerable<LicenseEntry> licEntries)
        {
            var intList = new List<int>();
            foreach (var licEntry in licEntries)
            {
                int licNo;
                // A code that is not a valid integer leaves licNo at 0 and the 0 is still added,
                // so "17" gives 17 and "A7" gives 0, keeping one entry per license entry in order.
                int.TryParse(licEntry.ProductCode, out licNo);
                intList.Add(licNo);
            }

            return intList;
        }

        #endregion Methods
    }
}
