/*
 * Builds a new domain Restoration from a restoration info. It copies each element's tooth number,
 * design mode, type, meta info and drawn-feature flags, then the material, material class and
 * final and stump shades, and finally derives the restoration type from the populated result. A
 * null source yields null, and the destination argument is ignored.
 */
using AutoMapper;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using SiCommonPortalInterface.PortalOrder;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// The converter for the si cportal com restoration info type and domain type restoration.
    /// </summary>
    public class SiSPortalComRestorationInfoTypeConverter :
        ITypeConverter<LanreLixPortalOrder.SiSPortalComRestorationInfo, Restoration>
    {
        /// <summary>
        /// Converts a SiSPortalComRestorationInfo to a restoration.
        /// </summary>
        /// <param name="sourceValue">The source value <see cref="LanreLixPortalOrder.SiSPortalComRestorationInfo"/>.</param>
        /// <param name="restoration">The destination restoration.</param>
        /// <param name="context">The <see cref="ResolutionContext"/>.</param>
        /// <returns>Returns the mapped <see cref="Restoration"/>.</returns>
        public Restoration Convert(LanreLixPortalOrder.SiSPortalComRestorationInfo sourceValue, Restoration restoration,
            ResolutionContext context)
        {
            Restoration ret = null;

            if (sourceValue != null)
            {
                ret = new Restoration();

                foreach (LanreLixPortalOrder.SiSPortalComRestorationElement elem in sourceValue.m_lstElements)
                {
                    var elemNew = new RestorationElement();
                    // Missing features are replaced with both flags false. This writes into the
                    // source element, so the source object is changed by the conversion.
                    if (elem.m_infoFeatures == null)
                    {
                        elem.m_infoFeatures = new LanreLixPortalOrder.SiSPortalComRestorationElementFeatures();
                        elem.m_infoFeatures.m_bBaseLine = false;
                        elem.m_infoFeatures.m_bPreparationMargin = false;
                    }

                    elemNew.ToothNumber = elem.m_iToothNumber;
                    elemNew.DesignMode = elem.m_sDesignMode;
                    elemNew.Type = elem.m_sRestorationType;
                    elemNew.PreparationMarginDrawn = elem.m_infoFeatures.m_bPreparationMargin;
                    elemNew.BaseLineDrawn = elem.m_infoFeatures.m_bBaseLine;
                    elemNew.MetaInfo = elem.m_sMetaInfo;

                    ret.RestorationElements.Add(elemNew);
                }

                // m_material, m_shadeFinal and m_shadeStump are read without null checks, so each
                // must be non-null or a NullReferenceException is thrown.
                ret.Material = new Material();
                ret.Material.Company = sourceValue.m_material.m_sCompany;
                ret.Material.Name = sourceValue.m_material.m_sMaterial;

                ret.MaterialClass = new MaterialClass();
                ret.MaterialClass.Name = sourceValue.m_material.m_sMaterialType;

                ret.FinalShade = new Shade();
                ret.FinalShade.Color = sourceValue.m_shadeFinal.m_sShadeColor;
                ret.FinalShade.Guide = sourceValue.m_shadeFinal.m_sShadeGuide;

                ret.StumpShade = new Shade();
                ret.StumpShade.Color = sourceValue.m_shadeStump.m_sShadeColor;
                ret.StumpShade.Guide = sourceValue.m_shadeStump.m_sShadeGuide;

                // Called last so that ToothHelper receives the restoration after its elements,
                // material and shades have been filled in.
                ret.Type = ToothHelper.GetRestorationType(ret);
            }

            return ret;
        }
    }
}
