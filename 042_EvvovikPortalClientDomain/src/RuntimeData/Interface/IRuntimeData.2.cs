/*
 * Describes the shared runtime state of a portal client session. It holds the configuration
 * manager, GUI hosts, session, user and company data, translation lists, server URLs, file-size,
 * chunk and timeout limits, proxy and SSL switches, analytics settings and per-order upload info.
 * It declares its own PropertyChanged event with the standard handler type instead of inheriting
 * INotifyPropertyChanged, so an IRuntimeData reference is not itself typed as that interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
  public interface IRuntimeData
  {
    event PropertyChangedEventHandler PropertyChanged;

    INovaConfigurationManager NovaConfigurationManager { get; set; }
    Panel GuiControlClient { get; set; }
    object GuiControlChat { get; set; }
    /// <summary>
    /// ControlData and EnvironmentData are read-only here. RefreshEnvironmentData is the only
    /// member of this interface that accepts an EnvironmentData.
    /// </summary>
    PortalControlData ControlData { get; }
    EnvironmentData EnvironmentData { get; }
    Guid SessionId { get; set; }
    User User { get; set; }
    List<string> UserWorkflows { get; set; }
    string UserPasswordHash { get; set; }
    Company Company { get; set; }
    PortalClientType ClientType { get; set; }
    Guid ClientGuid { get; set; }
    UserRole UserRole { get; set; }
    UserRole UserRoleFilter { get; set; }
    TranslationList DesignModesTranslationList { get; set; }
    TranslationList MaterialClassesTranslationList { get; set; }
    TranslationList RestorationTypesTranslationList { get; set; }
    string ServerUrlInfiniDentCredentials { get; set; }
    string ServerUrlEditFavoriteLabs { get; set; }
    string ServerUrlEditExternalPartnerCredentials { get; set; }
    string ServerUrlForgotPassword { get; set; }
    string ServerUrlCreateDentistAccount { get; set; }
    string ServerUrlCreateLabAccount { get; set; }
    string DnsEndpointIdentity { get; set; }
    /// <summary>
    /// WebServiceUrl, ProxyAddress, UseSsl, UseDefaultWebProxy and BypassProxyOnLocal also have
    /// only getters, so their values come from the implementation.
    /// </summary>
    string WebServiceUrl { get; }
    string ProxyAddress { get; }
    Order CurrentOrder { get; set; }
    string RestorationDownloadPath { get; set; }
    string AssemblyVersion { get; set; }
    string AssemblyName { get; set; }
    string CurrentlyUsedPluginVersion { get; set; }
    string ImagePreviewFilter { get; set; }
    string AllowedAdditionalFileExtensions { get; set; }
    int AdditionalFilesExpirationDuration { get; set; }
    int AdditionalFilesMaxFileSize { get; set; }
    int MinChunkSize { get; set; }
    int MaxChunkSize { get; set; }
    int MaxAdditionalFiles { get; set; }
    /// <summary>
    /// Unlike the neighbouring size limits, MaxDentalCaseFileSize is unsigned, so it cannot hold a
    /// negative value. Mixing it with the int limits in arithmetic widens the result to long.
    /// </summary>
    uint MaxDentalCaseFileSize { get; set; }
    int OrdersPerRequest { get; set; }
    int ChatMaxFileSize { get; set; }
    string ChatAdditionalFileExtensions { get; set; }
    string ImageFileExtensions { get; set; }
    string VideoFileExtensions { get; set; }
    string DownloadFileExtensions { get; set; }
    int FileTransferReceiveTimeout { get; set; }
    int FileTransferSendTimeout { get; set; }
    int PrepareDownloadSendTimeout { get; set; }
    int SendTimeout { get; set; }
    int ReceiveTimeout { get; set; }
    int OpenTimeout { get; set; }
    int CloseTimeout { get; set; }
    bool UseSsl { get; }
    bool UseDefaultWebProxy { get; }
    bool BypassProxyOnLocal { get; }
    /// <summary>
    /// The dictionary is keyed by order Guid, so each order has at most one OrderUploadInfo entry.
    /// The setter allows the whole dictionary to be replaced.
    /// </summary>
    Dictionary<Guid, OrderUploadInfo> OrderUploadInfoDictionary { get; set; }
    bool AnalyticsEnabled { get; set; }
    string AnalyticsId { get; set; }
    string AnalyticsWebsiteUrl { get; set; }
    int UploadRetries { get; set; }
    bool UserHasNorthAmericaMarket { get; set; }
    Dictionary<Guid, MessagingUser> MessagingUsers { get; set; }
    void RefreshEnvironmentData(EnvironmentData environmentData);
  }
}
