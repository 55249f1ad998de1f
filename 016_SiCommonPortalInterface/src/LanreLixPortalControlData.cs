using System;
using System.Collections.Generic;

namespace SiCommonPortalInterface
{
    /// <summary>
    /// What the host tells a portal client at Initialize: configuration of the workstation, the GUI
    /// configuration (mode, download folder, service URLs), the product and the optional login.
    /// Serializable, as it is passed to the client by value. The configuration, product and GUI parts
    /// are always present (the hub reads them without null checks); m_infoLogin and m_guiLogininfo
    /// may be null.
    /// </summary>
    [Serializable]
    public class LanreLixPortalControlData
    {
        public SiSPortalComConfigurationInfo m_infoConfig = new SiSPortalComConfigurationInfo();
        public SiSPortalGuiConfigurationInfo m_infoConfigGui = new SiSPortalGuiConfigurationInfo();
        public SiSPortalComProductInfo m_infoProduct = new SiSPortalComProductInfo();
        public SiSPortalComLoginInfo m_infoLogin;
        public SiSPortalGuiLoginInfo m_guiLogininfo;
        public string m_sPortalClientId;

        /// <summary>Mode the client is started in; 041's EnumConverter turns it into a client type.</summary>
        public enum SiEPortalClientModus
        {
            Unknown = 0,
            PortalClient,
            ConnectDirect,
            ConnectCom,
            ConnectLive,
            CaseServer,
            InLab,
            DateTime,
            Spectra,
            Chat,
            // spellings of the host (022) and the hub (039)
            EPCM_INLAB = InLab,
            EPCM_DATE_TIME = DateTime,
            EPCM_SPECTRA = Spectra,
            ePCM_ChatClient = Chat,
            eMT_Chat = Chat,
        }

        [Serializable]
        public class SiSPortalComConfigurationInfo
        {
            public SiSPortalComSystemInfo m_infoSystem = new SiSPortalComSystemInfo();
            public SiSPortalComCameraInfo m_infoCamera = new SiSPortalComCameraInfo();
            public List<SiSPortalComDongleInfo> m_lstInfoDongle = new List<SiSPortalComDongleInfo>();
            public string m_sACType;
        }

        [Serializable]
        public class SiSPortalComSystemInfo
        {
            public int m_iCPUCount;
            public int m_iCPUSpeed;
            public string m_sFeature;
            public string m_sMachineName;
            public string m_sModelName;
            public string m_sOperatingSystem;
            public string m_sVendorName;
            public string m_sHWInfoVendor;
            public string m_sHWInfoName;
            public string m_sHWInfoVersion;
            public string m_sHWInfoIdentifyingNumber;
        }

        [Serializable]
        public class SiSPortalComCameraInfo
        {
            public string m_sCamera;
            public string m_sSerialNumber;
            public bool m_bGuidedScanning;
        }

        [Serializable]
        public class SiSPortalComDongleInfo
        {
            public string m_sGUID;
        }

        [Serializable]
        public class SiSPortalComProductInfo
        {
            public string m_sProduct;
            public string m_sVersion;
        }

        [Serializable]
        public class SiSPortalComLoginInfo
        {
            public string m_sUserGUID;
            public string m_sUserName;
            public string m_sWorkstationSessionGUID;
        }

        [Serializable]
        public class SiSPortalGuiLoginInfo
        {
            public string m_sCredentialsBlob;
        }

        [Serializable]
        public class SiSPortalGuiConfigurationInfo
        {
            public SiEPortalClientModus m_ePortalClientModus;
            public string m_sDownloadFolderAssembly;
            public string m_sSecurityIdentity;
            public string m_sUpdateServiceURL;
            public string m_sWebServiceURL;
            public bool m_bUpdateForbidden;
        }
    }

    /// <summary>Environment of the host: odontogram, culture and the ignore string.</summary>
    [Serializable]
    public class LanreLixPortalEnvironmentData
    {
        public SiEPortalOdontogramType Odontogram;
        public string m_sCulture;
        public string m_sIgnorestring;

        public enum SiEPortalOdontogramType
        {
            ePOT_International = 0,
            ePOT_USA = 1,
            eOT_International = ePOT_International,
            eOT_USA = ePOT_USA,
        }
    }
}
