using System;
using System.Collections.Generic;

namespace Evvovik.PortalClient.Domain.Model.Nova
{
    /// <summary>
    /// This struct returns the configuration that has been set for the client
    /// </summary>
    public class CameraInfo
    {
        /// <summary>
        /// This property identifies the camera type of the system
        /// </summary>
        public string Camera { get; private set; }
        
        /// <summary>
        /// This property identifies the serial number of the camera of the system
        /// </summary>
        public string SerialNumber { get; private set; }
        
        /// <summary>
        /// True, if active guided scanning is available.
        /// </summary>
        public bool GuidedScanning { get; private set; }
        

        /// <summary>
        /// Each value is stored as passed; nothing here validates the camera type or serial number.
        /// </summary>
        public CameraInfo(string camera, string serialNumber, bool guidedScanning)
        {
            this.Camera = camera;
            this.SerialNumber = serialNumber;
            this.GuidedScanning = guidedScanning;
        }
    }
    
    /// <summary>
    /// This struct returns the configuration that has been set during the installation
    /// </summary> 
    public class ComConfigurationInfo
    {
        /// <summary>
        /// Stores all connected dongles (by serial number)
        /// </summary> 
        public List<DongleInfo> DongleInfoList{ get; private set; }
        
        /// <summary>
        /// Stores acquisition unit information
        /// </summary> 
        public SystemInfo SystemInfo{ get; private set; }
        
        /// <summary>
        /// Cameratype of the system
        /// </summary>
        public CameraInfo CameraInfo { get; private set; }
                
        /// <summary>
        /// Acquisiton unit type of the system
        /// </summary>
        public string AcquisitionUnitType { get; private set; }

        /// <summary>
        /// The dongle list is kept by reference, not copied, so later changes to the caller's list
        /// show through here. Nothing checks any of the four values for null.
        /// </summary>
        public ComConfigurationInfo(CameraInfo cameraInfo, SystemInfo systemInfo, List<DongleInfo> dongleInfoList, string acquisitionUnitType)
        {
            CameraInfo = cameraInfo;
            SystemInfo = systemInfo;
            DongleInfoList = dongleInfoList;
            AcquisitionUnitType = acquisitionUnitType;
        }
    }

    /// <summary>
    /// This struct returns the user account and its session on com
    /// </summary>
    public class ComLoginInfo
    {
        /// <summary>
        /// This property identifies the GUID of the user account
        /// </summary>
        public string UserGUID { get; private set; }
        
        /// <summary>
        /// This property identifies the name of the user account
        /// </summary>
        public string UserName { get; private set; }
        
        /// <summary>
        /// This property identifies the GUID of the user session
        /// </summary>
        public string WorkstationSessionGUID { get; private set; }

        /// <summary>
        /// The GUIDs arrive as strings and are stored without parsing, so their format is not
        /// checked here.
        /// </summary>
        public ComLoginInfo(string userGuid, string userName, string workstationSessionGuid)
        {
            UserGUID = userGuid;
            UserName = userName;
            WorkstationSessionGUID = workstationSessionGuid;
        }
    }

    /// <summary>
    /// This struct returns the version and description of a product
    /// </summary>
    public class ComProductInfo
    {
        
        /// <summary>
        /// This property identifies the version number of the product
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// This property identifies the name of the product
        /// </summary>
        public string Product { get; private set; }

        /// <summary>
        /// Arguments run product first, then version, the opposite of the property order; both are
        /// strings, so swapping them still compiles.
        /// </summary>
        public ComProductInfo(string product, string version)
        {
            Product = product;
            Version = version;
        }
    }

    /// <summary>
    /// Endpoint and update settings for the client, fixed once constructed.
    /// </summary>
    public class GUIConfigurationInfo
    {
        /// <summary>
        /// This property contains the folder where assembly should be downloaded
        /// </summary>
        public string DownloadFolderAssembly { get; private set; }

        /// <summary>
        /// This property identifies the security identity of the web services
        /// </summary>
        public string SecurityIdentity { get; private set; }
        
        /// <summary>
        /// This property identifies the URL of the update service
        /// </summary>
        public string UpdateServiceURL { get; private set; }
        
        /// <summary>
        /// This property identifies the URL of the web services
        /// </summary>
        public string WebServiceURL { get; private set; }
        
        /// <summary>
        /// Flag on whether the client should check for updates. True means no update check.
        /// </summary>
        public bool IsUpdateForbidden { get; private set; }


        /// <summary>
        /// After downloadFolderAssembly come securityIdentity, updateServiceURL and webServiceURL,
        /// all strings, so a swapped argument still compiles. Pass isUpdateForbidden as true to
        /// skip the update check.
        /// </summary>
        public GUIConfigurationInfo(string downloadFolderAssembly, string securityIdentity, string updateServiceURL, string webServiceURL, bool isUpdateForbidden)
        {
            DownloadFolderAssembly = downloadFolderAssembly;
            SecurityIdentity = securityIdentity;
            UpdateServiceURL = updateServiceURL;
            WebServiceURL = webServiceURL;
            IsUpdateForbidden = isUpdateForbidden;
        }
    }
}
