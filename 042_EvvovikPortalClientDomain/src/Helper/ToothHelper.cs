/*
 * Turns restoration records into what the portal displays. CalculateRestorationType and
 * restorationTypeStringToEnum turn stored type and design-mode strings into an
 * SiEToothRestorationType, and GetToothImage uses that value to pick an icon by tooth position.
 * The bridge, design-mode and restoration-type helpers condense a multi-element restoration into
 * one label. Tooth numbers are shown as a single number or a range, either in international form
 * or converted through a fixed table to US universal numbering. Instance members rely on the
 * odontogram type, translation lists and logger captured in the constructor; static members use
 * only their arguments and the resource manager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using FenraNo.CustomControls.ToothSelector.Model;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.Domain.Helper
{
    /// <summary>
    /// ToothHelper mit anzeigerelevanten Funktionen.
    /// </summary>
    public class ToothHelper : IToothHelper
    {
        #region Designmode-Strings

        /// <summary>
        /// Defines the DesignModeBiogeneric.
        /// </summary>
        public const string DesignModeBiogeneric = "Biogeneric";

        /// <summary>
        /// Defines the DesignModeFullContour.
        /// </summary>
        public const string DesignModeFullContour = "FullContour";

        /// <summary>
        /// Defines the DesignModeFramework.
        /// </summary>
        public const string DesignModeFramework = "Framework";

        /// <summary>
        /// Defines the DesignModeCorrelation.
        /// </summary>
        public const string DesignModeCorrelation = "Correlation";

        /// <summary>
        /// Defines the DesignModeBioReference.
        /// </summary>
        public const string DesignModeBioReference = "BioReference";

        /// <summary>
        /// Defines the DesignModeScrewRetained.
        /// </summary>
        public const string DesignModeScrewRetained = "ScrewRetained";

        /// <summary>
        /// Defines the DesignModeBiogenericIndividual.
        /// </summary>
        public const string DesignModeBiogenericIndividual = "BiogenericIndividual";

        /// <summary>
        /// Defines the DesignModeBiogenericCopy.
        /// </summary>
        public const string DesignModeBiogenericCopy = "BiogenericCopy";

        /// <summary>
        /// Defines the DesignModeCopyAndMirror.
        /// </summary>
        public const string DesignModeCopyAndMirror = "CopyAndMirror";

        /// <summary>
        /// Defines the DesignModeScrewRetainedCrown.
        /// </summary>
        public const string DesignModeScrewRetainedCrown = "ScrewRetainedCrown";

        /// <summary>
        /// Defines the RestorationTypeAbutment.
        /// </summary>
        public const string RestorationTypeAbutment = "Abutment";

        /// <summary>
        /// Defines the RestorationTypeImplant.
        /// </summary>
        public const string RestorationTypeImplant = "Implant";

        /// <summary>
        /// Defines the RestorationTypeScrewRetainedCrown.
        /// </summary>
        public const string RestorationTypeScrewRetainedCrown = "ScrewRetainedCrown";

        /// <summary>
        /// Defines the Veneered
        /// </summary>
        public const string Veneered = "veneered";

        /// <summary>
        /// Defines the Missing.
        /// </summary>
        public const string DesignModeMissing = "missing";

        /// <summary>
        /// Defines the Mixed.
        /// </summary>

        public const string DesignModeMixed = "Mixed";

        /// <summary>
        /// Kept lowercase because CalculateRestorationType compares it with a lowercased design
        /// mode; a mixed-case value here would never match.
        /// </summary>
        public const string Telescope = "telescope";

        /// <summary>
        /// Defines the Bridge.
        /// </summary>
        public const string Bridge = "Bridge";

        /// <summary>
        /// Defines the BridgeFramework.
        /// </summary>
        public const string BridgeFramework = "BridgeFramework";

        /// <summary>
        /// Defines the BridgeMixed.
        /// </summary>
        public const string BridgeMixed = "BridgeMixed";
        /// <summary>
        /// Lowercase on purpose: GetRestorationType compares it with the lowercased element type,
        /// so an element typed "Crown" or "CROWN" matches.
        /// </summary>
        public static string Crown = "crown";
        /// <summary>
        /// Label that GetRestorationType returns for a single crown whose design mode is Framework,
        /// in place of the element's own type.
        /// </summary>
        public static string CrownCroping = "CrownCoping";
        #endregion Designmode-Strings

        #region Membervariablen


        /// <summary>
        /// Defines the _odontogramType.
        /// </summary>
        private readonly Model.Nova.EnvironmentData.OdontogramType odontogramType;

        /// <summary>
        /// Defines the restorationTypesTranslationList.
        /// </summary>
        private TranslationList restorationTypesTranslationList;

        /// <summary>
        /// Defines the materialClassesTranslationList.
        /// </summary>
        private TranslationList materialClassesTranslationList;

        /// <summary>
        /// Defines the designModesTranslationList.
        /// </summary>
        private TranslationList designModesTranslationList;

        /// <summary>
        /// Defines the _toothNumberConversionDictionary: internationale Zahnnummer wird in amerikanische ungeraten.
        /// </summary>
        private readonly Dictionary<int, int> toothNumberConversionDictionary = new Dictionary<int, int>
      { 
        {11, 8},
        {12, 7},
        {13, 6},
        {14, 5},
        {15, 4},
        {16, 3},
        {17, 2},
        {18, 1},
        
        {21, 9},
        {22, 10},
        {23, 11},
        {24, 12},
        {25, 13},
        {26, 14},
        {27, 15},
        {28, 16},

        {31, 24},
        {32, 23},
        {33, 22},
        {34, 21},
        {35, 20},
        {36, 19},
        {37, 18},
        {38, 17},

        {41, 25},
        {42, 26},
        {43, 27},
        {44, 28},
        {45, 29},
        {46, 30},
        {47, 31},
        {48, 32}
      };

        /// <summary>
        /// Defines the logger.
        /// </summary>
        private INotifyManager logger;

        #endregion Membervariablen

        #region Konstruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="ToothHelper"/> class.
        /// </summary>
        /// <param name="runtimeData">The runtimeData<see cref="IRuntimeData"/>.</param>
        /// <param name="messageHandler">The messageHandler<see cref="IMessageHandler"/>.</param>
        public ToothHelper(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            // The odontogram setting is read once, and every tooth-number method on this instance
            // chooses between international and US numbering from this stored value.
            this.odontogramType = runtimeData.EnvironmentData.Odontogram;
            // The translation lists are only looked up with keys that are lowercased and have
            // spaces removed, so entries stored in any other form are never found.
            this.restorationTypesTranslationList = runtimeData.RestorationTypesTranslationList;
            this.materialClassesTranslationList = runtimeData.MaterialClassesTranslationList;
            this.designModesTranslationList = runtimeData.DesignModesTranslationList;

            // Warnings from GetToothNumbers and TranslateRestorationType go to this message
            // handler.
            this.logger = messageHandler;
        }

        #endregion

        #region Member

        /// <summary>
        /// Defines the isValidToothNumber.
        /// </summary>
        /// <param name="toothNumber">The toothNumber<see cref="int"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        private bool isValidToothNumber(int toothNumber)
        {
            // The tens digit is the quadrant (1–4) and the units digit the position (1–8), so
            // exactly the 32 keys of the conversion table pass. This lets callers convert a
            // checked number without a missing-key exception. Examples: 36 passes; 19 and 50 fail;
            // the values 0, 99 and -1 fail, since -1 / 10 is 0 under integer division.
            return (toothNumber / 10 <= 4 && toothNumber / 10 >= 1 && (toothNumber % 10 <= 8 && toothNumber % 10 >= 1));
        }

        /// <summary>
        /// Defines the getImageForInlay.
        /// </summary>
        /// <param name="useFlatIcon">The useFlatIcon<see cref="bool"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        private static object getImageForInlay(bool useFlatIcon)
        {
            object resultImage;
            // The inlay icon is the same for every tooth, so this helper needs no element. Flat
            // icons are geometries and the others are bitmaps, which is why every image helper
            // returns object.
            if (useFlatIcon)
            {
                resultImage = SiEFlatIcons.FLAT_RestorationTypeInlay.GetGeometry();
            }
            else
            {
                // Bitmaps come from the shared resource manager instance, looked up by image key.
                resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeInlay32);
            }

            return resultImage;
        }

        /// <summary>
        /// Defines the getImageForCrown.
        /// </summary>
        /// <param name="restorationElement">The restorationElement<see cref="RestorationElement"/>.</param>
        /// <param name="useFlatIcon">The useFlatIcon<see cref="bool"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        private static object getImageForCrown(RestorationElement restorationElement, bool useFlatIcon)
        {
            object resultImage = null;
            if (useFlatIcon)
            {
                // Tooth position comes from the units digit: 1–2 incisor, 3 canine, 4–5 premolar,
                // anything else molar. For example, 23 gives 3 (canine) and 46 gives 6 (molar). A
                // -1 element gives -1 under C# remainder rules and lands in the incisor branch.
                if (restorationElement.ToothNumber % 10 <= 2)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeCrownIncisivus.GetGeometry();
                }
                else if (restorationElement.ToothNumber % 10 == 3)
                {
                    // In the flat set, the canine and premolar positions both use the generic
                    // tooth geometry, while the bitmap branch below has a separate canine and
                    // premolar image.
                    resultImage = SiEFlatIcons.FLAT_Tooth.GetGeometry();
                }
                else if (restorationElement.ToothNumber % 10 == 4 || restorationElement.ToothNumber % 10 == 5)
                {
                    resultImage = SiEFlatIcons.FLAT_Tooth.GetGeometry();
                }
                else
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeCrownMolar.GetGeometry();
                }
            }
            else
            {
                // The bitmap branch has its own crown image for each of the four position groups.
                if (restorationElement.ToothNumber % 10 <= 2)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeCrownIncisivus32);
                }
                else if (restorationElement.ToothNumber % 10 == 3)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeCrownCaninus32);
                }
                else if (restorationElement.ToothNumber % 10 == 4 || restorationElement.ToothNumber % 10 == 5)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeCrownPremolar32);
                }
                else
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeCrownMolar32);
                }
            }


            return resultImage;
        }

        /// <summary>
        /// Defines the getImageForFramework.
        /// </summary>
        /// <param name="restorationElement">The restorationElement<see cref="RestorationElement"/>.</param>
        /// <param name="useFlatIcon">The useFlatIcon<see cref="bool"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        private static object getImageForFramework(RestorationElement restorationElement, bool useFlatIcon)
        {
            object resultImage = null;
            if (useFlatIcon)
            {
                // Flat framework icons reuse the veneer geometries, while the bitmap branch has
                // dedicated framework images; the units-digit grouping is the same as for crowns.
                if (restorationElement.ToothNumber % 10 <= 2)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerIncisivus.GetGeometry();
                }
                else if (restorationElement.ToothNumber % 10 == 3)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerCaninus.GetGeometry();
                }
                else if (restorationElement.ToothNumber % 10 == 4 || restorationElement.ToothNumber % 10 == 5)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerPremolar.GetGeometry();
                }
                else
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerMolar.GetGeometry();
                }
            }
            else
            {
                if (restorationElement.ToothNumber % 10 <= 2)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeFrameworkIncisivus32);
                }
                else if (restorationElement.ToothNumber % 10 == 3)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeFrameworkCaninus32);
                }
                else if (restorationElement.ToothNumber % 10 == 4 || restorationElement.ToothNumber % 10 == 5)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeFrameworkPremolar32);
                }
                else
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeFrameworkMolar32);
                }
            }

            return resultImage;
        }

        /// <summary>
        /// Defines the getImageForVeneer.
        /// </summary>
        /// <param name="restorationElement">The restorationElement<see cref="RestorationElement"/>.</param>
        /// <param name="useFlatIcon">The useFlatIcon<see cref="bool"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        private static object getImageForVeneer(RestorationElement restorationElement, bool useFlatIcon)
        {
            object resultImage = null;
            if (useFlatIcon)
            {
                // Veneers have only three position groups: units digit up to 2, exactly 3, and
                // everything above. So premolars and molars (4–8) share the premolar image in both
                // icon sets.
                if (restorationElement.ToothNumber % 10 <= 2)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerIncisivus.GetGeometry();
                }
                else if (restorationElement.ToothNumber % 10 == 3)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerCaninus.GetGeometry();
                }
                else
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerPremolar.GetGeometry();
                }
            }
            else
            {
                if (restorationElement.ToothNumber % 10 <= 2)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeVeneerIncisivus32);
                }
                else if (restorationElement.ToothNumber % 10 == 3)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeVeneerCaninus32);
                }
                else
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeVeneerPremolar32);
                }
            }

            return resultImage;
        }

        /// <summary>
        /// Defines the getImageForAbutment.
        /// </summary>
        /// <param name="restorationElement">The restorationElement<see cref="RestorationElement"/>.</param>
        /// <param name="useFlatIcon">The useFlatIcon<see cref="bool"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        private static object getImageForAbutment(RestorationElement restorationElement, bool useFlatIcon)
        {
            object resultImage;
            // Ignores the tooth position. getImageForCrownAbutment returns the same flat geometry
            // and bitmap, so changing either helper alters only the restoration type that
            // GetToothImage dispatches to it.
            if (useFlatIcon)
            {
                resultImage = SiEFlatIcons.FLAT_RestorationTypeImplantAbutment.GetGeometry();
            }
            else
            {
                // The bitmap is the implant image, the same one getImageForCrownAbutment returns.
                resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeImplant45);
            }

            return resultImage;
        }

        /// <summary>
        /// Defines the getImageForCrownAbutment.
        /// </summary>
        /// <param name="restorationElement">The restorationElement<see cref="RestorationElement"/>.</param>
        /// <param name="useFlatIcon">The useFlatIcon<see cref="bool"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        private static object getImageForCrownAbutment(RestorationElement restorationElement, bool useFlatIcon)
        {
            object resultImage;
            // GetToothImage uses this for plain abutments, including the stored type "implant";
            // getImageForAbutment serves veneered ones.
            if (useFlatIcon)
            {
                resultImage = SiEFlatIcons.FLAT_RestorationTypeImplantAbutment.GetGeometry();
            }
            else
            {
                resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypeImplant45);
            }

            return resultImage;
        }

        /// <summary>
        /// Defines the getImageForPontic.
        /// </summary>
        /// <param name="restorationElement">The restorationElement<see cref="RestorationElement"/>.</param>
        /// <param name="useFlatIcon">The useFlatIcon<see cref="bool"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        private static object getImageForPontic(RestorationElement restorationElement, bool useFlatIcon)
        {
            object resultImage;
            if (useFlatIcon)
            {
                // Pontics follow the crown position grouping (1–2, 3, 4–5, rest), with a separate
                // pontic image for each group in both icon sets.
                if (restorationElement.ToothNumber % 10 <= 2)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypePonticIncisivus.GetGeometry();
                }
                else if (restorationElement.ToothNumber % 10 == 3)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypePonticCaninus.GetGeometry();
                }
                else if (restorationElement.ToothNumber % 10 == 4 || restorationElement.ToothNumber % 10 == 5)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypePonticPremolar.GetGeometry();
                }
                else
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypePonticMolar.GetGeometry();
                }
            }
            else
            {
                if (restorationElement.ToothNumber % 10 <= 2)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypePonticIncisivus32);
                }
                else if (restorationElement.ToothNumber % 10 == 3)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypePonticCaninus32);
                }
                else if (restorationElement.ToothNumber % 10 == 4 || restorationElement.ToothNumber % 10 == 5)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypePonticPremolar32);
                }
                else
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypePonticMolar32);
                }
            }

            return resultImage;
        }

        /// <summary>
        /// Defines the getImageForPonticFramework.
        /// </summary>
        /// <param name="restorationElement">The restorationElement<see cref="RestorationElement"/>.</param>
        /// <param name="useFlatIcon">The useFlatIcon<see cref="bool"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        private static object getImageForPonticFramework(RestorationElement restorationElement, bool useFlatIcon)
        {
            object resultImage;
            if (useFlatIcon)
            {
                // As with crown frameworks, the flat branch uses the veneer geometries and only
                // the bitmap branch has pontic-framework images.
                if (restorationElement.ToothNumber % 10 <= 2)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerIncisivus.GetGeometry();
                }
                else if (restorationElement.ToothNumber % 10 == 3)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerCaninus.GetGeometry();
                }
                else if (restorationElement.ToothNumber % 10 == 4 || restorationElement.ToothNumber % 10 == 5)
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerPremolar.GetGeometry();
                }
                else
                {
                    resultImage = SiEFlatIcons.FLAT_RestorationTypeVeneerMolar.GetGeometry();
                }
            }
            else
            {
                if (restorationElement.ToothNumber % 10 <= 2)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypePonticFrameworkIncisivus32);
                }
                else if (restorationElement.ToothNumber % 10 == 3)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypePonticFrameworkCaninus32);
                }
                else if (restorationElement.ToothNumber % 10 == 4 || restorationElement.ToothNumber % 10 == 5)
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypePonticFrameworkPremolar32);
                }
                else
                {
                    resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_RestorationTypePonticFrameworkMolar32);
                }
            }

            return resultImage;
        }

        /// <summary>
        /// Liefert eine internationale Zahnnummer als amerikanische.
        /// </summary>
        /// <param name="internationalToothNumber">Auszugebende internationale Zahnnumner.</param>
        /// <returns>Amerikanische Zahnnummer. Bei -1 wurde Eingabe eine nicht konvertierbare universelle Zahnnummer (bspw. Restauration: Brücke).</returns>
        private int internationalToothNumberToAmerican(int internationalToothNumber)
        {
            // The result is either -1 or a universal number from 1 to 32.
            var returnValue = -1;
            // -1 passes through unchanged as the marker for an element without a single tooth
            // number. Any other value must be one of the 32 table keys; anything else, such as 19
            // or 0, makes the dictionary indexer throw KeyNotFoundException. Examples: 18 gives 1,
            // 21 gives 9, 38 gives 17, 48 gives 32.
            if (internationalToothNumber != -1)
            {
                returnValue = toothNumberConversionDictionary[internationalToothNumber];
            }

            return returnValue;
        }

        /// <summary>
        /// Berechnet den enum-Typ SiEToothRestorationType zur Rekonstruktion.
        /// </summary>
        /// <param name="restorationCoreString">String für den Restaurationstyp, wie er im Datenbank-Datensatz abgelegt ist.</param>
        /// <param name="designModeCoreString">String für den Designmodus, wie er im Datenbank-Datensatz abgelegt ist.</param>
        /// <returns>SiEToothRestorationType</returns>
        public static SiEToothRestorationType CalculateRestorationType(string restorationCoreString,
                                                                string designModeCoreString)
        {
            // Type and design mode are both matched after lowercasing, so casing in stored records
            // does not matter; a null argument throws on ToLower.
            var restorationType = restorationTypeStringToEnum(restorationCoreString);
            // A veneered design mode turns the basic type into its framework form: crown to
            // CrownFramework, pontic to PonticFramework, abutment to VeneerFramework. Every other
            // type, including inlay and veneer, keeps its value.
            if (designModeCoreString.ToLower().Equals(Veneered))
            {
                switch (restorationType)
                {
                    case SiEToothRestorationType.Crown:
                        restorationType = SiEToothRestorationType.CrownFramework;
                        break;
                    case SiEToothRestorationType.Pontic:
                        restorationType = SiEToothRestorationType.PonticFramework;
                        break;
                    case SiEToothRestorationType.Abutment:
                        restorationType = SiEToothRestorationType.VeneerFramework;
                        break;
                }
            }

            //CRE-1728: Telescope has to be handle here, because it is handled as a special type of crown
            if (restorationType == SiEToothRestorationType.Crown && designModeCoreString.ToLower().Equals(Telescope))
            {
                // Only a plain crown can become a telescope, because a veneered crown was already
                // changed to CrownFramework above. Example: ("Crown", "Telescope") gives
                // CrownTelescope, while ("Inlay", "Telescope") stays Inlay.
                restorationType = SiEToothRestorationType.CrownTelescope;
            }

            return restorationType;
        }

        /// <summary>
        /// restorationTypeStringToEnum converts an string into an SiESymbolRestorationType Enumeration datatype.
        /// </summary>
        /// <param name="coreString">The coreString<see cref="string"/>.</param>
        /// <returns>The <see cref="SiEToothRestorationType"/>.</returns>
        private static SiEToothRestorationType restorationTypeStringToEnum(string coreString)
        {
            // Any string not listed below, including an empty one, yields NoRestoration, for which
            // GetToothImage returns no image.
            var resultType = SiEToothRestorationType.NoRestoration;

            // Labels are compared after lowercasing only, so spacing must match: "congenitally
            // missing" needs its space, and "ImplantPlanning" matches but "implant planning" does
            // not. Several stored names share one value: "crown" and "restorationtype3" both give
            // Crown, and "abutment" and "implant" both give Abutment.
            switch (coreString.ToLower())
            {
                case "crown":
                case "restorationtype3":
                    resultType = SiEToothRestorationType.Crown;
                    break;
                case "inlay":
                    resultType = SiEToothRestorationType.Inlay;
                    break;
                case "veneer":
                    resultType = SiEToothRestorationType.Veneer;
                    break;
                case "pontic":
                    resultType = SiEToothRestorationType.Pontic;
                    break;
                case "abutment":
                case "implant":
                    resultType = SiEToothRestorationType.Abutment;
                    break;
                // This case label reuses the DesignModeMissing constant. Changing that constant
                // changes which stored type counts as missing here and in the bridge and
                // design-mode filters.
                case DesignModeMissing:
                case "congenitally missing":
                    resultType = SiEToothRestorationType.Missing;
                    break;
                case "crownmultilayer":
                    resultType = SiEToothRestorationType.CrownMultilayer;
                    break;
                case "abutmentmultilayer":
                    resultType = SiEToothRestorationType.AbutmentMultilayer;
                    break;
                case "implantplanning":
                    resultType = SiEToothRestorationType.ImplantPlanning;
                    break;
            }

            return resultType;
        }

        /// <summary>
        /// Get string bridge type depending on restoration elements.
        /// </summary>
        /// <param name="restorationElements">List<RestorationElement> restorationElements.</param>
        /// <returns>string.</returns>
        public static string GetBridgeType(List<RestorationElement> restorationElements)
        {
            // The result is Bridge, BridgeFramework, BridgeMixed or an empty string; an element
            // with a null Type throws in the missing filter.
            var result = string.Empty;
            // Missing elements are dropped before the design modes are collected. Distinct
            // compares the raw strings, so "Framework" and "framework" count as two modes and make
            // the bridge mixed.
            var elementDesignModes =
                restorationElements.Where(element => !element.Type.ToLower().Equals(DesignModeMissing))
                                   .Select(element => element.DesignMode)
                                   .Distinct()
                                   .ToList();
            // A single shared mode is matched case-insensitively: Biogeneric or FullContour give
            // Bridge, Framework or veneered give BridgeFramework, and any other single mode leaves
            // the result empty.
            if (elementDesignModes.Count == 1)
            {
                // Lowercasing after Distinct makes this comparison case-insensitive even though
                // the grouping above was not.
                var elementDesignMode = elementDesignModes.First().ToLower();
                if (elementDesignMode.Equals(DesignModeBiogeneric.ToLower()) ||
                    elementDesignMode.Equals(DesignModeFullContour.ToLower()))
                {
                    result = Bridge;
                }
                else if (elementDesignMode.Equals(DesignModeFramework.ToLower()) ||
                         elementDesignMode.Equals(Veneered.ToLower()))
                {
                    result = BridgeFramework;
                }
            }
            else
            {
                // Reached for two or more distinct modes, and also for none at all, as with an
                // empty list or one in which every element is missing.
                result = BridgeMixed;
            }

            return result;
        }

        /// <summary>
        /// Returns the restoration type as string.
        /// </summary>
        /// <param name="restoration"></param>
        /// <returns></returns>
        public static string GetRestorationType(Restoration restoration)
        {
            var result = "";
            //Check for a bridge
            if (restoration.RestorationElements.Count > 1)
            {
                // More than one element is treated as a bridge and labelled by GetBridgeType, so
                // the result is Bridge, BridgeFramework, BridgeMixed or empty.
                result = GetBridgeType(restoration.RestorationElements);
            }
            else if (restoration.RestorationElements.Count == 1)
            {
                var element = restoration.RestorationElements.First();

                //check for a crown
                if (element.Type.ToLower().Equals(Crown) && element.DesignMode.ToLower().Equals(DesignModeFramework.ToLower()))
                {
                    // A single crown with Framework design mode, compared case-insensitively, is
                    // relabelled as a coping. Example: Type "Crown" with DesignMode "framework"
                    // gives "CrownCoping".
                    result = CrownCroping;
                }
                else
                {
                    // Any other single element returns its raw Type unchanged; an empty element
                    // list leaves the result as an empty string.
                    result = element.Type;
                }
            }

            return result;
        }

        /// <summary>
        /// GetDisplayValues.
        /// </summary>
        /// <param name="restoration">Restoration.</param>
        /// <returns>string[].</returns>
        public string GetToothNumbers(Restoration restoration)
        {
            var result = string.Empty;
            // Only the tooth numbers are used. The result is one number for a single element, a
            // "first - second" range for several, or an empty string when no valid number is
            // found, always in this instance's numbering system.
            var elementToothNumbers = restoration.RestorationElements.Select(re => re.ToothNumber).ToList();

            // Only a list of exactly one element takes this branch; an empty list goes to the
            // range branch below.
            if (elementToothNumbers.Count == 1)
            {
                //ToothNumber Restoration = ToothNumber
                if (isValidToothNumber(elementToothNumbers[0]))
                {
                    // A single element with an invalid number, such as the -1 used for missing
                    // elements, gives an empty string. A valid number is printed as it is or
                    // converted; for example, 11 becomes "8" under US numbering.
                    result = odontogramType == Model.Nova.EnvironmentData.OdontogramType.International
                        ? elementToothNumbers[0].ToString(CultureInfo.InvariantCulture)
                        : internationalToothNumberToAmerican(elementToothNumbers[0]).ToString(CultureInfo.InvariantCulture);
                }
            }
            else
            {
                //Bridge = minToothNumber - maxToothNumber
                var maxToothNumber = 99;
                // The values 99 and 0 start the comparisons outside the valid range. If no element
                // replaces them, isValidToothNumber rejects them below and the result stays empty.
                var minToothNumber = 0;
                // A new comparer is created on each call; it supplies both the quadrant count and
                // the ordering used by the loops below.
                var toothComparer = new ToothComparer();

                // The number of quadrants found selects the strategy: one quadrant, two quadrants,
                // or a warning with an empty result.
                var quadrants = toothComparer.GetQuadrants(elementToothNumbers);

                if (quadrants.Count == 1)
                {
                    foreach (var currentToothNumber in elementToothNumbers)
                    {
                        // Missing and Molar Elements hand over -1 because of missing points. This is going to stop the right behaviour of the displayvalue.
                        // So if the element is missing or a molar we need to ignore it here.
                        if (currentToothNumber <= 0)
                        {
                            continue;
                        }

                        if (toothComparer.Compare(maxToothNumber, currentToothNumber) > 0)
                        {
                            maxToothNumber = currentToothNumber;
                        }

                        if (toothComparer.Compare(minToothNumber, currentToothNumber) < 0)
                        {
                            minToothNumber = currentToothNumber;
                        }
                    }
                }
                else if (quadrants.Count == 2)
                {
                    // Across two quadrants, the first value restarts at 0 and is taken only from
                    // quadrants 1 and 4, the second only from quadrants 2 and 3. For a bridge on
                    // 12, 11 and 21 in this branch, the first number can only be 12 or 11 and the
                    // second only 21. A -1 entry has quotient 0 and matches neither filter. A
                    // quadrant pair without 2 or 3, such as 1 and 4, leaves the second value at 0
                    // and the result empty.
                    maxToothNumber = 0;
                    foreach (var currentToothNumber in elementToothNumbers)
                    {
                        if (currentToothNumber / 10 == 2 ||
                            currentToothNumber / 10 == 3)
                        {
                            if (toothComparer.Compare(minToothNumber, currentToothNumber) < 0)
                            {
                                minToothNumber = currentToothNumber;
                            }
                        }

                        if (currentToothNumber / 10 == 1 ||
                            currentToothNumber / 10 == 4)
                        {
                            if (toothComparer.Compare(maxToothNumber, currentToothNumber) < 0)
                            {
                                maxToothNumber = currentToothNumber;
                            }
                        }
                    }
                }
                else
                {
                    // With zero or more than two quadrants the values stay 99 and 0, which fail
                    // the validity check below, so after this warning the method returns an empty
                    // string.
                    this.logger.LogWarn(string.Format("Toothnumbers invalid. Contains no or more than two quadrants. Restoration '{0}'", restoration.Uid), null, "GetToothNumbers", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\Domain\\Helper\\ToothHelper.cs", 676);
                }

                // Requiring both ends to be valid tooth numbers also guarantees that the US
                // conversion finds them in the table.
                if (isValidToothNumber(maxToothNumber) && isValidToothNumber(minToothNumber))
                {
                    // If the first value is 14 and the second 16, International prints "14 - 16"
                    // and US prints "5 - 3", each end converted separately through the table.
                    result = odontogramType == Model.Nova.EnvironmentData.OdontogramType.International
                        ? $"{maxToothNumber} - {minToothNumber}"
                        : $"{internationalToothNumberToAmerican(maxToothNumber)} - {internationalToothNumberToAmerican(minToothNumber)}";
                }
            }

            return result;
        }

        /// <summary>
        /// Defines the GetToothNumber.
        /// </summary>
        /// <param name="toothNumber">The toothNumber<see cref="int"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetToothNumber(int toothNumber)
        {
            // Converts a bare international number for display; for example, 36 gives 19 under the
            // USA setting.
            int result = toothNumber;

            // Only the USA odontogram converts; any other setting returns the number unchanged.
            // Under USA, a number outside the table other than -1 throws, as in
            // internationalToothNumberToAmerican.
            if (this.odontogramType == Model.Nova.EnvironmentData.OdontogramType.USA)
            {
                result = this.internationalToothNumberToAmerican(toothNumber);
            }

            return result;
        }

        /// <summary>
        /// Defines the GetToothNumber.
        /// </summary>
        /// <param name="restorationElement">The restorationElement<see cref="RestorationElement"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public int GetToothNumber(RestorationElement restorationElement)
        {
            int result = 0;
            // Unlike the int overload, this one tests for International, so every setting other
            // than International converts.
            if (odontogramType == Model.Nova.EnvironmentData.OdontogramType.International)
            {
                // The International setting returns the stored number as it is, including -1 for
                // elements without a single tooth.
                result = restorationElement.ToothNumber;
            }
            else
            {
                result = internationalToothNumberToAmerican(restorationElement.ToothNumber);
            }

            return result;
        }

        /// <summary>
        /// Defines the TranslateDesignMode.
        /// </summary>
        /// <param name="identifier">The identifier<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string TranslateDesignMode(string identifier)
        {
            string returnValue = identifier;
            // The lookup key is the identifier lowercased with spaces removed; for example, "Full
            // Contour" becomes "fullcontour". An unknown key returns the identifier unchanged, and
            // a null identifier throws on ToLower.
            if (designModesTranslationList.List.ContainsKey(identifier.ToLower().Replace(" ", string.Empty)))
            {
                returnValue = designModesTranslationList.List[identifier.ToLower().Replace(" ", string.Empty)];
            }

            return returnValue;
        }

        /// <summary>
        /// Defines the TranslationMaterialClass.
        /// </summary>
        /// <param name="identifier">The identifier<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string TranslationMaterialClass(string identifier)
        {
            string returnValue = identifier;
            // Same key normalization and fallback as TranslateDesignMode, applied to the
            // material-class list.
            if (materialClassesTranslationList.List.ContainsKey(identifier.ToLower().Replace(" ", string.Empty)))
            {
                returnValue = materialClassesTranslationList.List[identifier.ToLower().Replace(" ", string.Empty)];
            }

            return returnValue;
        }

        /// <summary>
        /// Defines the TranslateRestorationType.
        /// </summary>
        /// <param name="identifier">The identifier<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string TranslateRestorationType(string identifier)
        {
            string returnValue = identifier;

            // Unlike the other two translators, this one catches a null identifier instead of
            // throwing.
            if (identifier != null)
            {
                if (restorationTypesTranslationList.List.ContainsKey(identifier.ToLower().Replace(" ", string.Empty)))
                {
                    returnValue = restorationTypesTranslationList.List[identifier.ToLower().Replace(" ", string.Empty)];
                }
            }
            else
            {
                // After this warning the null identifier is returned unchanged, so callers may
                // receive null.
                this.logger.LogWarn("Error while Translating Type. identifier was null", null, "TranslateRestorationType", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\Domain\\Helper\\ToothHelper.cs", 755);
            }

            return returnValue;
        }

        /// <summary>
        /// Defines the GetDesignMode.
        /// </summary>
        /// <param name="restoration">The restoration<see cref="Restoration"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        public string GetDesignMode(Restoration restoration)
        {
            var designMode = string.Empty;
            // Counts the distinct design modes, case-sensitive, over elements that are not
            // missing. Zero modes, as with an empty list or only missing elements, falls into the
            // Mixed branch just like two or more.
            var elementsDesignModes =
                restoration.RestorationElements.Where(element => !element.Type.ToLower().Equals(DesignModeMissing))
                                               .Select(element => element.DesignMode)
                                               .Distinct()
                                               .Count();

            if (elementsDesignModes == 1)
            {
                designMode = restoration.RestorationElements.First().DesignMode;
            }
            else
            {
                designMode = DesignModeMixed;
            }

            return designMode;
        }

        /// <summary>
        /// Defines the GetToothImage.
        /// </summary>
        /// <param name="restorationElement">The restorationElement<see cref="RestorationElement"/>.</param>
        /// <param name="useFlatIcon">The useFlatIcon<see cref="bool"/>.</param>
        /// <returns>The <see cref="object"/>.</returns>
        public static object GetToothImage(RestorationElement restorationElement, bool useFlatIcon = false)
        {
            object resultImage = null;
            // BaseType is used when it is not blank, otherwise Type; with DesignMode it goes
            // through CalculateRestorationType. For example, Type "Pontic" with DesignMode
            // "veneered" selects the pontic-framework icon.
            var restorationType = CalculateRestorationType(!string.IsNullOrWhiteSpace(restorationElement.BaseType) ? restorationElement.BaseType : restorationElement.Type, restorationElement.DesignMode);
            // Types without a case here, such as NoRestoration, Missing, CrownTelescope, the
            // multilayer types and ImplantPlanning, leave the result null, so callers must handle
            // a missing image. The result is a geometry when useFlatIcon is set and a bitmap
            // otherwise.
            switch (restorationType)
            {
                case SiEToothRestorationType.Inlay:
                    resultImage = getImageForInlay(useFlatIcon);
                    break;
                case SiEToothRestorationType.Crown:
                    resultImage = getImageForCrown(restorationElement, useFlatIcon);
                    break;
                case SiEToothRestorationType.CrownFramework:
                    resultImage = getImageForFramework(restorationElement, useFlatIcon);
                    break;
                case SiEToothRestorationType.Veneer:
                    resultImage = getImageForVeneer(restorationElement, useFlatIcon);
                    break;
                case SiEToothRestorationType.VeneerFramework:
                    // A veneered abutment (VeneerFramework) is drawn by getImageForAbutment and a
                    // plain one by getImageForCrownAbutment.
                    resultImage = getImageForAbutment(restorationElement, useFlatIcon);
                    break;
                case SiEToothRestorationType.Abutment:
                    resultImage = getImageForCrownAbutment(restorationElement, useFlatIcon);
                    break;
                case SiEToothRestorationType.Pontic:
                    resultImage = getImageForPontic(restorationElement, useFlatIcon);
                    break;
                case SiEToothRestorationType.PonticFramework:
                    resultImage = getImageForPonticFramework(restorationElement, useFlatIcon);
                    break;
            }

            return resultImage;
        }

        /// <summary>
        /// The bridge icon is always a bitmap with no flat variant, and it is chosen from the label
        /// that GetBridgeType gives the restoration's elements.
        /// </summary>
        public static BitmapImage GetImageForBridge(Restoration restoration)
        {
            BitmapImage resultImage = null;
            // Only a BridgeFramework label gets the framework image; Bridge, BridgeMixed and the
            // empty label all fall back to the add-bridge-element image.
            if (GetBridgeType(restoration.RestorationElements).Equals(BridgeFramework))
            {
                resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_BridgeFramework32);
            }
            else
            {
                resultImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalCommon_AddBridgeElement32);
            }

            return resultImage;
        }

        /// <summary>
        /// Renames design modes into a second naming scheme; restorationType is consulted only for
        /// the abutment special case.
        /// </summary>
        public static string MapDesignModeForCerec(string designMode, string restorationType)
        {
            string result = designMode;
            // The switch matches exact, case-sensitive constants; any other design mode, including
            // ScrewRetained, passes through unchanged.
            switch (designMode)
            {
                case DesignModeFullContour:
                    result = DesignModeBiogenericIndividual;
                    break;
                case DesignModeCorrelation:
                    result = DesignModeBiogenericCopy;
                    break;
                case DesignModeBioReference:
                    result = DesignModeCopyAndMirror;
                    break;
            }

            // This override runs after the switch and tests the original designMode. So
            // ("ScrewRetained", "Abutment") gives BiogenericIndividual, while ("ScrewRetained",
            // "Crown") stays ScrewRetained. A null restorationType throws here.
            if (restorationType.Equals(RestorationTypeAbutment) && designMode == DesignModeScrewRetained)
            {
                result = DesignModeBiogenericIndividual;
            }

            return result;
        }

        /// <summary>
        /// Counterpart for restoration types; only the implant type gets a different name in the
        /// target scheme.
        /// </summary>
        public static string MapRestorationTypeForCerec(string restorationType)
        {
            string result = restorationType;
            // Exact, case-sensitive match: only "Implant" is replaced, by the text
            // "ScrewRetainedCrown"; "implant" or any other type is returned as given.
            if (restorationType == RestorationTypeImplant)
            {
                result = DesignModeScrewRetainedCrown;
            }

            return result;
        }

        #endregion
    }
}
