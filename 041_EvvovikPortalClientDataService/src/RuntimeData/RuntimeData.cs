using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    /// <summary>
    /// Holds session state, connection settings and client-side limits that are shared by the data
    /// services. The defaults below apply until other code overwrites the settable properties.
    /// </summary>
    public class RuntimeData : Entity, IRuntimeData
    {
        #region private fields

        private EnvironmentData environmentData;

        #endregion private fields

        #region public constructors

        /// <summary>
        /// Erstellt eine instanz von RuntimeData
        /// </summary>
        /// <param name="novaConfigurationManager">Interfaceparameter INovaConfigurationManager.</param>
        /// <param name="controlData">Daten für Portal-Client-UI.</param>
        /// <param name="environmentData">Interfaceparameter INovaEnvironmentData.</param>
        /// <param name="webServiceUrl">Die URL der Web-Service-Schnittstelle.</param>
        /// <param name="proxyAddress">Die Proxy-Adresse</param>
        /// <param name="useSsl">The user SSL.</param>
        public RuntimeData(INovaConfigurationManager novaConfigurationManager, PortalControlData controlData, EnvironmentData environmentData, string webServiceUrl = "", string proxyAddress = "", bool useSsl = true, bool useDefaultWebProxy = true, bool bypassProxyOnLocal = true)
        {
            this.NovaConfigurationManager = novaConfigurationManager;
            this.ControlData = controlData;
            this.EnvironmentData = environmentData;
            this.WebServiceUrl = webServiceUrl;
            this.ProxyAddress = proxyAddress;
            this.UseSsl = useSsl;
            this.UseDefaultWebProxy = useDefaultWebProxy;
            this.BypassProxyOnLocal = bypassProxyOnLocal;
            // There is no current order until one is assigned.
            this.CurrentOrder = null;
            
            // Both dictionaries start empty rather than null, so readers can look up keys without
            // a null check.
            this.OrderUploadInfoDictionary = new Dictionary<Guid, OrderUploadInfo>();
            this.MessagingUsers = new Dictionary<Guid, MessagingUser>();
            this.ImagePreviewFilter = ".jpeg,.jpg,.gif,.tif,.tiff,.bmp,.pcx,.tga,.png";
            // 26214400 bytes = 25 * 1024 * 1024, i.e. 25 MiB per additional file.
            this.AdditionalFilesMaxFileSize = 26214400;
            // 65536 bytes = 64 KiB minimum chunk; the maximum of 20971520 bytes is 20 MiB.
            // SoftwareUpdateData declares the same two numbers as its own constants, so changing
            // them here does not change those.
            this.MinChunkSize = 65536;
            this.MaxChunkSize = 20971520;
            this.MaxAdditionalFiles = 32;
            // 2147483648 = 2 GiB. This is one more than int.MaxValue, which is why
            // MaxDentalCaseFileSize is a uint.
            this.MaxDentalCaseFileSize = 2147483648;
            this.AllowedAdditionalFileExtensions = ".JPG,.JPEG,.GIF,.TIF,.TIFF,.BMP,.PNG,.PDF,.XPS,.TXT,.AVI,.MP4";
            this.AdditionalFilesExpirationDuration = 28;
            this.OrdersPerRequest = 30;
            // 20971520 bytes = 20 MiB, the same value as MaxChunkSize.
            this.ChatMaxFileSize = 20971520;
            // The extension lists are comma-separated and written in upper case. The preview
            // filter above is in lower case, so comparisons against these lists need to ignore
            // case.
            this.ChatAdditionalFileExtensions = ".JPG,.JPEG,.GIF,.TIF,.TIFF,.BMP,.PCX,.TGA,.PNG,.PDF,.XPS,.TXT,.AVI,DOC,.DOCX,.XLS,.XLSX";

            // The file-transfer timeouts are larger than the default send timeout (3600 against
            // 60). No unit is applied in this class.
            this.FileTransferReceiveTimeout = 3600;
            this.FileTransferSendTimeout = 3600;
            this.PrepareDownloadSendTimeout = 300;
            this.SendTimeout = 60;
            this.ReceiveTimeout = 600;
            this.OpenTimeout = 60;
            this.CloseTimeout = 60;
            this.UserHasNorthAmericaMarket = false;

            this.ImageFileExtensions = ".JPG,.JPEG,.GIF,.TIF,.TIFF,.BMP,.PCX,.TGA,.PNG";
            this.VideoFileExtensions = ".AVI,.MP4";
            this.DownloadFileExtensions = ".DXD";
                        
            // Starts empty, not null.
            this.UserWorkflows = new List<string>();
        }

        #endregion public constructors

        #region public methods

        /// <summary>
        /// Setzt die EnvironmentData neu.
        /// </summary>
        /// <param name="environmentData">Interfaceparameter INovaEnvironmentData.</param>
        public void RefreshEnvironmentData(EnvironmentData environmentData)
        {
            // Goes through the private setter, so the change notification in setProperty is
            // raised.
            this.EnvironmentData = environmentData;
        }

        #endregion public methods

        #region public properties

        /// <summary>
        /// Gibt NovaConfigurationManager zurück
        /// </summary>
        public INovaConfigurationManager NovaConfigurationManager { get; set; }

        /// <summary>
        /// Gibt die Dentl-GUI zurück
        /// </summary>
        public virtual Panel GuiControlClient { get; set; }

        /// <summary>
        /// Gibt die Chat-GUI zurück
        /// </summary>
        public virtual object GuiControlChat { get; set; }

        /// <summary>
        /// Daten für Portal-Client-UI.
        /// </summary>
        public PortalControlData ControlData { get; private set; }

        /// <summary>
        /// Gibt die EnvironmentData zurück.
        /// </summary>
        public EnvironmentData EnvironmentData
        {
            get
            {
                return this.environmentData;
            }

            private set
            {
                // setProperty is given the property name as a string, so renaming the property
                // also requires updating this literal.
                this.setProperty(ref environmentData, value, "EnvironmentData");
            }
        }

        /// <summary>
        /// Gibt die aktuelle Session-ID zurück
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gibt den aktuellen User zurück
        /// </summary>
        public User User { get; set; }

        /// <summary>
        /// Liste aller Workflows des Benutzers
        /// </summary>
        public List<string> UserWorkflows { get; set; }

        /// <summary>
        /// Gibt das aktuelle Company zrück
        /// </summary>
        public Company Company { get; set; }

        /// <summary>
        /// Gibt die Client-Typ zurück
        /// </summary>
        public PortalClientType ClientType { get; set; }
        public WorkflowType WorkflowType { get; set; }

        /// <summary>
        /// Gibt die Client-ID zurück
        /// </summary>
        public Guid ClientGuid { get; set; }

        /// <summary>
        /// Gibt die Rollen-Typ des Users zurück
        /// </summary>
        public UserRole UserRole { get; set; }

        /// <summary>
        /// Gibt die Rollen-Typ zurück, welche zum filtern in der Kundenliste verwendet wird
        /// </summary>
        public UserRole UserRoleFilter { get; set; }

        /// <summary>
        /// Gibt den aktuellen Passwortschlüssel des Userns zurück
        /// </summary>
        public string UserPasswordHash { get; set; }

        /// <summary>
        /// Gibt der Speicherplatz des RestorationDownloadPath zurück
        /// </summary>
        public string RestorationDownloadPath { get; set; }

        /// <summary>
        /// Gibt Version der PortalClient.Assembly
        /// </summary>
        public string AssemblyVersion { get; set; }

        /// <summary>
        /// Gibt Name der Anwendung oder des Plugins
        /// </summary>
        public string AssemblyName { get; set; }

        /// <summary>
        /// Gibt die Version des WebService-Proxy Klasse
        /// </summary>
        public static string WebServiceVersion { get { return "1.2"; } }

        /// <summary>
        /// Gibt eine Liste mit den DentalDesinModes für das ausgewählte Work-Flow
        /// </summary>
        public TranslationList DesignModesTranslationList { get; set; }

        /// <summary>
        /// Gibt eine Liste mit den DentalMaterialsTypes für das ausgewählte Work-Flow
        /// </summary>
        public TranslationList MaterialClassesTranslationList { get; set; }

        /// <summary>
        /// Gibt eine Liste mit den RestorationsTypes für das ausgewählte Work-Flow
        /// </summary>
        public TranslationList RestorationTypesTranslationList { get; set; }

        /// <summary>
        /// Gibt die URL des InfiniDents Logindaten-Bereichs zurück
        /// </summary>
        public string ServerUrlInfiniDentCredentials { get; set; }

        /// <summary>
        /// Gibt die URL für die Registrierung beim nächsten Labor zurück
        /// </summary>
        public string ServerUrlEditFavoriteLabs { get; set; }

        /// <summary>
        /// Gibt die URL für die Verwaltung von Logindaten zu externen Webseiten zurück
        /// </summary>
        public string ServerUrlEditExternalPartnerCredentials { get; set; }

        /// <summary>
        /// Gibt die URL zum Zurücksetzen eines vergessenen Kennworts zurück
        /// </summary>
        public string ServerUrlForgotPassword { get; set; }

        /// <summary>
        /// Gibt die URL für die Regestrieung eins Zahnarztkontos zurück
        /// </summary>
        public string ServerUrlCreateDentistAccount { get; set; }

        /// <summary>
        /// Gibt die URL für die Regestrieung eins Labor-Kontos zurück
        /// </summary>
        public string ServerUrlCreateLabAccount { get; set; }

        /// <summary>
        /// Gibt DNS-Endpoint zurück
        /// </summary>
        public string DnsEndpointIdentity { get; set; }

        /// <summary>
        /// Gibt Aktuelle Order zurück
        /// </summary>
        public Order CurrentOrder { get; set; }

        /// <summary>
        /// Gibt der Bildfilter zurück
        /// </summary>
        public string ImagePreviewFilter { get; set; }

        /// <summary>
        /// Gibt die Dateiendungen für die Upload-Vorschau zurück
        /// </summary>
        public  string AllowedAdditionalFileExtensions { get; set; }

        /// <summary>
        /// Gibt die Ablaufdauer der Bilder nach dem upload in Tagen zurück
        /// </summary>
        public  int AdditionalFilesExpirationDuration { get; set; }

        /// <summary>
        /// Gibt die max. zulässige Dateigröße in Bytes für den Upload zurück
        /// </summary>
        public int AdditionalFilesMaxFileSize { get; set; }

        /// <summary>
        /// Gibt die Mindestgröße in Byte für einen Datenblock zurück
        /// </summary>
        public int MinChunkSize { get; set; }

        /// <summary>
        /// Gibt die maximale Größe in Byte für einen Datenblock zurück
        /// </summary>
        public int MaxChunkSize { get; set; }

        /// <summary>
        /// Gibt die maximale Zahl der Bilder pro Bestellung zurück
        /// </summary>
        public int MaxAdditionalFiles { get; set; }

        /// <summary>
        /// Gibt die maximal erlaubte Dateigröße in Byte für den Upload zurück
        /// </summary>
        public uint MaxDentalCaseFileSize { get; set; }

        /// <summary>
        /// Gibt die maximal Anzahl der Bestellungen zurück die per requests im Dashboard geladen werden
        /// </summary>
        public int OrdersPerRequest { get; set; }

        /// <summary>
        /// Gibt die maximale Downloadgröße zurück
        /// </summary>
        public int ChatMaxFileSize { get; set; }

        /// <summary>
        /// Gibt die erlaubte Dateiendungen zurück
        /// </summary>
        public string ChatAdditionalFileExtensions { get; set; }

        /// <summary>
        /// Gibt für Bilder erlaubte Dateiendungen zurück
        /// </summary>
        public string ImageFileExtensions { get; set; }

        /// <summary>
        /// Gibt für Videos erlaubte Dateiendungen zurück
        /// </summary>
        public string VideoFileExtensions { get; set; }

        /// <summary>
        /// Gibt für Downloads erlaubte Dateiendungen zurück
        /// </summary>
        public string DownloadFileExtensions { get; set; }

        /// <summary>
        /// Gibt WebServiceUrl zurück
        /// </summary>
        public string WebServiceUrl { get; }

        /// <summary>
        /// Gibt ProxyAddress zurück
        /// </summary>
        public string ProxyAddress { get; }

        /// <summary>
        /// Gibt UseSsl zurück
        /// </summary>
        public bool UseSsl { get; }

        /// <summary>
        /// Gibt receiveTimeout bei Dateiupload zurück
        /// </summary>
        public int FileTransferReceiveTimeout { get; set; }

        /// <summary>
        /// Gibt sendTimeout bei Dateiupload zurück
        /// </summary>
        public int FileTransferSendTimeout { get; set; }

        /// <summary>
        /// Gibt sendTimeout bei Downloadvorbereitung zurück
        /// </summary>
        public int PrepareDownloadSendTimeout { get; set; }
         

        /// <summary>
        /// Gibt default sendTimeout bei WCF-Aufrufen zurück
        /// </summary>
        public int SendTimeout { get; set; }

        /// <summary>
        /// Gibt default receiveTimeout bei WCF-Aufrufen zurück
        /// </summary>
        public int ReceiveTimeout { get; set; }

        /// <summary>
        /// Gibt default openTimeout bei WCF-Aufrufen zurück
        /// </summary>
        public int OpenTimeout { get; set; }

        /// <summary>
        /// Gibt default closeTimeout bei WCF-Aufrufen zurück
        /// </summary>
        public int CloseTimeout { get; set; }

        /// <summary>
        /// Gibt oder legt die Upload-Informationen je Auftrag zurück
        /// </summary>
        public Dictionary<Guid, OrderUploadInfo> OrderUploadInfoDictionary { get; set; }

        /// <summary>
        /// Gibt die Anzahl der Versuche an den eine transfer(rest) upload wiederholt wird
        /// </summary>
        public int UploadRetries { get; set; } = 2;

        /// <summary>
        /// Gibt AnalyticsWebsiteUrl zurück
        /// </summary>
        public string AnalyticsWebsiteUrl { get; set; }

        /// <summary>
        /// Gibt AnalyticsEnabled zurück
        /// </summary>
        public bool AnalyticsEnabled { get; set; }

        /// <summary>
        /// Gibt AnalyticsId zurück
        /// </summary>
        public string AnalyticsId { get; set; }

        /// <summary>
        /// Gibt oder legt boolschen Wert abhängig vom markets des Users zurück
        /// </summary>
        public bool UserHasNorthAmericaMarket { get; set; }

        /// <summary>
        /// Gibt oder legt Pluginversion zurück
        /// </summary>
        public string CurrentlyUsedPluginVersion { get; set; }

        /// <summary>
        /// Gibt UseDefaultWebProxy zurück
        /// </summary>
        public bool UseDefaultWebProxy { get; }

        /// <summary>
        /// Gibt BypassProxyOnLocal zurück
        /// </summary>
        public bool BypassProxyOnLocal { get; }

        /// <summary>
        /// Gibt oder legt Messaginginformationen zurück
        /// </summary>
        public Dictionary<Guid, MessagingUser> MessagingUsers { get; set; }

        #endregion public properties
    }
}
