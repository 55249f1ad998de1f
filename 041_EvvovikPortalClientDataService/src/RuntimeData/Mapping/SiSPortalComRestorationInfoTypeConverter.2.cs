/*
 * Converts one restoration record from the portal order into a new Restoration, or returns null
 * for null input. Each source element becomes a RestorationElement carrying its tooth number,
 * design mode, type, drawing flags and meta info. Material, material class, final shade and stump
 * shade are then copied into new objects, and the restoration type is derived last by ToothHelper
 * from the filled restoration.
 */
using AutoMapper;
using SiCommonPortalInterface.PortalOrder;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    public class SiSPortalComRestorationInfoTypeConverter : ITypeConverter<LanreLixPortalOrder.SiSPortalComRestorationInfo, Restoration>
    {
        public Restoration Convert(LanreLixPortalOrder.SiSPortalComRestorationInfo sourceValue, Restoration restoration, ResolutionContext context)
        {
            Restoration datamodelRestoration = null;
            if (sourceValue != null)
            {
                {
                    datamodelRestoration = new Restoration();

                    foreach (var element in sourceValue.m_lstElements)
                    {
                        var restorationElement = new RestorationElement();
                        {
                            // A missing features object is replaced by one with both flags false,
                            // so both Drawn flags come out false; the replacement is written back
                            // into the source element.
                            element.m_infoFeatures = element.m_infoFeatures ?? new LanreLixPortalOrder.SiSPortalComRestorationElementFeatures() { m_bBaseLine = false, m_bPreparationMargin = false };

                            restorationElement.ToothNumber = element.m_iToothNumber;
                            // The design mode is copied raw; the order converter later renames
                            // "Framework" and "Biogeneric".
                            restorationElement.DesignMode = element.m_sDesignMode;
                            restorationElement.Type = element.m_sRestorationType;
                            restorationElement.PreparationMarginDrawn = element.m_infoFeatures.m_bPreparationMargin;
                            restorationElement.BaseLineDrawn = element.m_infoFeatures.m_bBaseLine;
                            restorationElement.MetaInfo = element.m_sMetaInfo;
                        }
                        // Elements are appended in source order; the order converter sorts
                        // restorations but does not reorder their elements.
                        datamodelRestoration.RestorationElements.Add(restorationElement);
                    }

                    // The material name and company go into Material, while the material type goes
                    // into a separate MaterialClass.
                    datamodelRestoration.Material = new Material();

                    datamodelRestoration.Material.Company = sourceValue.m_material.m_sCompany;

                    datamodelRestoration.Material.Name = sourceValue.m_material.m_sMaterial;

                    datamodelRestoration.MaterialClass = new MaterialClass();

                    datamodelRestoration.MaterialClass.Name = sourceValue.m_material.m_sMaterialType;

                    // Final and stump shades each get their own Shade object holding color and
                    // guide.
                    datamodelRestoration.FinalShade = new Shade();

                    datamodelRestoration.FinalShade.Color = sourceValue.m_shadeFinal.m_sShadeColor;

                    datamodelRestoration.FinalShade.Guide = sourceValue.m_shadeFinal.m_sShadeGuide;

                    datamodelRestoration.StumpShade = new Shade();

                    datamodelRestoration.StumpShade.Color = sourceValue.m_shadeStump.m_sShadeColor;

                    datamodelRestoration.StumpShade.Guide = sourceValue.m_shadeStump.m_sShadeGuide;
                }

                // Runs after the elements, material and shades are set, so ToothHelper receives
                // the fully populated restoration.
                datamodelRestoration.Type = ToothHelper.GetRestorationType(datamodelRestoration);
            }

            return datamodelRestoration;
        }
    }
}
