using System;
using System.Collections.Generic;

namespace SiCommonPortalInterface.PortalOrder
{
    /// <summary>
    /// An order as the host hands it to the portal client (StartAsync): the case's restorations, the
    /// patient, the case file, the image areas, the preselected favorite lab and the temp folder.
    /// 041's LanreLixPortalOrderTypeConverter turns it into the client's Order.
    /// </summary>
    [Serializable]
    public class LanreLixPortalOrder
    {
        public List<SiSPortalComRestorationInfo> m_lstRestorations = new List<SiSPortalComRestorationInfo>();
        public SiSPortalComPatientInfo m_infoPatient;
        public SiSPortalComFileInfo m_infoFile;
        public List<string> m_lstImageAreas = new List<string>();
        public string m_sFavoriteLabExternalUid;
        public string m_sTempFolder;

        [Serializable]
        public class SiSPortalComRestorationInfo
        {
            public List<SiSPortalComRestorationElement> m_lstElements = new List<SiSPortalComRestorationElement>();
            public SiSPortalComMaterialInfo m_material = new SiSPortalComMaterialInfo();
            public SiSPortalComShadeInfo m_shadeFinal = new SiSPortalComShadeInfo();
            public SiSPortalComShadeInfo m_shadeStump = new SiSPortalComShadeInfo();
        }

        [Serializable]
        public class SiSPortalComRestorationElement
        {
            public int m_iToothNumber;
            public string m_sDesignMode;
            public string m_sRestorationType;
            public string m_sMetaInfo;
            public SiSPortalComRestorationElementFeatures m_infoFeatures;
        }

        [Serializable]
        public class SiSPortalComRestorationElementFeatures
        {
            public bool m_bBaseLine;
            public bool m_bPreparationMargin;
        }

        [Serializable]
        public class SiSPortalComMaterialInfo
        {
            public string m_sCompany;
            public string m_sMaterial;
            public string m_sMaterialType;
        }

        [Serializable]
        public class SiSPortalComShadeInfo
        {
            public string m_sShadeColor;
            public string m_sShadeGuide;
        }

        [Serializable]
        public class SiSPortalComPatientInfo
        {
            public string m_sFirstName;
            public string m_sLastName;
            public string m_sDateOfBirth;
            public string m_sExtId;
            public string m_sUniqueID;
            public string m_sDentist;
            public string m_DentistUUID;
        }

        [Serializable]
        public class SiSPortalComFileInfo
        {
            public string m_sFileName;
        }
    }
}

namespace SiCommonPortalInterface.PortalReceiveOrder
{
    /// <summary>
    /// Additional information of an order the host receives (StartAsync's additionalInformation):
    /// the file of the case, whose folder the hub takes as the restoration download folder.
    /// </summary>
    [Serializable]
    public class LanreLixPortalReceiveOrder
    {
        public PortalOrder.LanreLixPortalOrder.SiSPortalComFileInfo m_infoFile;
    }
}
