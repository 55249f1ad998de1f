/*
 * Converts a LanreLixPortalOrder into a new Order and returns null for a null source.
 * Restorations, the patient and the case file are mapped through the shared
 * AutoMapperWrapper.Mapper, so AutoMapperWrapper.Configure must have run first. The restorations
 * are then sorted, numbered and given renamed design modes, image areas become numbered catalog
 * entries, the state is set to New, and the favorite lab id is parsed with a fallback.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using SiCommonPortalInterface.PortalOrder;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    internal class LanreLixPortalOrderTypeConverter : ITypeConverter<LanreLixPortalOrder, Order>
    {
        public Order Convert(LanreLixPortalOrder sourceValue, Order order, ResolutionContext context)
        {
            Order datamodelOrder = null;
            if (sourceValue != null)
            {
                {
                    datamodelOrder = new Order();

                    var list = AutoMapperWrapper.Mapper.Map<List<Restoration>>(sourceValue.m_lstRestorations);

                    // Sorting happens before SortOrder is assigned, so SortOrder records the
                    // sorted position, not the source position.
                    list.Sort(new RestorationComparer());

                    datamodelOrder.Restorations = list;

                    // Dentist name and id are taken only when patient info exists; otherwise they
                    // keep the Order defaults.
                    if (sourceValue.m_infoPatient != null)
                    {
                        datamodelOrder.ApplicationUserName = sourceValue.m_infoPatient.m_sDentist;
                        datamodelOrder.ApplicationUserId = sourceValue.m_infoPatient.m_DentistUUID;
                    }

                    foreach (var restoration in datamodelOrder.Restorations)
                    {
                        // After sorting, three restorations get SortOrder 0, 1 and 2.
                        restoration.SortOrder = datamodelOrder.Restorations.IndexOf(restoration);

                        foreach (var element in restoration.RestorationElements)
                        {
                            // "Framework" becomes "Veneered" and "Biogeneric" becomes
                            // "FullContour"; any other design mode is kept as copied by the
                            // restoration converter.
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

                    // Each image area string becomes a catalog entry numbered by its list index,
                    // so ["A", "B"] yields (0, "A") and (1, "B").
                    for (var i = 0; i < sourceValue.m_lstImageAreas.Count; i++)
                    {
                        var current = sourceValue.m_lstImageAreas[i];
                        var lanrelix = new ImageCatalog
                                      {
                                          SortOrder = i,
                                          Text = current
                                      };
                        datamodelOrder.ImageCatalogs.Add(lanrelix);
                    }

                    // If m_infoPatient is null the patient converter returns null, and the patient
                    // name and internal id are left unset.
                    datamodelOrder.Patient = AutoMapperWrapper.Mapper.Map<Patient>(sourceValue.m_infoPatient);

                    if (datamodelOrder.Patient != null)
                    {
                        datamodelOrder.PatientName = datamodelOrder.Patient.GetName(false);

                        datamodelOrder.PatientInternalId = datamodelOrder.Patient.PatientInternalId;
                    }

                    datamodelOrder.DentalCaseFile = AutoMapperWrapper.Mapper.Map<File>(sourceValue.m_infoFile);

                    datamodelOrder.State = OrderState.New;

                    // new Guid throws on a null or malformed string; either case leaves the
                    // preselected lab as Guid.Empty instead of failing the whole conversion.
                    try
                    {
                        datamodelOrder.PreselectedExternalFavoriteLabId = new Guid(sourceValue.m_sFavoriteLabExternalUid);
                    }
                    catch (Exception)
                    {
                        datamodelOrder.PreselectedExternalFavoriteLabId = Guid.Empty;
                    }
                }
            }

            return datamodelOrder;
        }
    }
}
