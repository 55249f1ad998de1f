/*
 * Builds a new domain Order from a LanreLixPortalOrder. It maps the restorations through the
 * static AutoMapperWrapper.Mapper, sorts and numbers them, renames two design modes, turns image
 * areas into numbered catalogs, maps the patient and case file, and marks the order as not in the
 * cart. The static Mapper must be set, as AutoMapperWrapper.Configure does, before this runs. The
 * destination argument is ignored, and a null source yields null.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using SiCommonPortalInterface.PortalOrder;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// The converter for the si cportal order type and domain type order.
    /// </summary>
    internal class LanreLixPortalOrderTypeConverter : ITypeConverter<LanreLixPortalOrder, Order>
    {
        /// <summary>
        /// Converts a LanreLixPortalOrder to an order.
        /// </summary>
        /// <param name="sourceValue">The source value <see cref="LanreLixPortalOrder"/>.</param>
        /// <param name="order">The destination order.</param>
        /// <param name="context">The <see cref="ResolutionContext"/>.</param>
        /// <returns>Returns the mapped <see cref="Order"/>.</returns>
        public Order Convert(LanreLixPortalOrder sourceValue, Order order,
            ResolutionContext context)
        {
            Order ret = null;

            if (sourceValue != null)
            {
                ret = new Order();

                // Sorting with RestorationComparer happens before SortOrder is assigned, so
                // SortOrder reflects the sorted position, not the source order.
                List<Restoration> sortedRestorationList = AutoMapperWrapper.Mapper.Map<List<Restoration>>(sourceValue.m_lstRestorations);
                sortedRestorationList.Sort(new RestorationComparer());
                ret.Restorations = sortedRestorationList;

                if (sourceValue.m_infoPatient != null)
                {
                    ret.ApplicationUserName = sourceValue.m_infoPatient.m_sDentist;
                    ret.ApplicationUserId = sourceValue.m_infoPatient.m_DentistUUID;
                }

                foreach (Restoration restoration in ret.Restorations)
                {
                    // Uses the index after sorting; for example, the third restoration in sorted
                    // order gets SortOrder 2.
                    restoration.SortOrder = ret.Restorations.IndexOf(restoration);

                    // mapping desingmodes from Nova to PortalClient
                    foreach (RestorationElement element in restoration.RestorationElements)
                    {
                        // Only "Framework" and "Biogeneric" are renamed; any other design mode is
                        // kept as it is.
                        switch (element.DesignMode)
                        {
                            case "Framework":
                                element.DesignMode = "Veneered";
                                break;
                            case "Biogeneric":
                                element.DesignMode = "FullContour";
                                break;
                        }
                    }
                }

                for (int i = 0; i < sourceValue.m_lstImageAreas.Count; i++)
                {
                    // SortOrder follows the source list position; for example, areas ["A", "B"]
                    // become catalogs with SortOrder 0 and 1.
                    var imageCatalogItem = new ImageCatalog() { SortOrder = i, Text = sourceValue.m_lstImageAreas[i] };
                    ret.ImageCatalogs.Add(imageCatalogItem);
                }

                // When m_infoPatient is null, the mapped patient is null and the patient name and
                // internal id are left unset.
                ret.Patient = AutoMapperWrapper.Mapper.Map<Patient>(sourceValue.m_infoPatient);
                if (ret.Patient != null)
                {
                    ret.PatientName = ret.Patient.GetName(false);
                    ret.PatientInternalId = ret.Patient.PatientInternalId;
                }

                ret.DentalCaseFile = AutoMapperWrapper.Mapper.Map<File>(sourceValue.m_infoFile);

                ret.State = OrderState.NotInCart;

                try
                {
                    // The Guid constructor throws on a null or malformed string. The catch turns
                    // any such failure into Guid.Empty, meaning no preselected lab.
                    ret.PreselectedExternalFavoriteLabId = new Guid(sourceValue.m_sFavoriteLabExternalUid);
                }
                catch (Exception)
                {
                    ret.PreselectedExternalFavoriteLabId = Guid.Empty;
                }
            }

            return ret;
        }
    }
}
