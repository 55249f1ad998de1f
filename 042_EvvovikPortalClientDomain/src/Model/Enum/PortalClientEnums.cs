namespace Evvovik.PortalClient.Domain.Model.Enum
{
    using System;

    /// <summary>
    /// Declaration order makes unpublished 0, and so the default.
    /// </summary>
    public enum PortalClientAssemblyState
    {
        unpublished,
        published,
    }

    /// <summary>
    /// Passed at login to identify the calling client, so the numbers must stay fixed.
    /// </summary>
    public enum PortalClientType
    {
        /// <summary>
        /// Zero, so an unset client type reads as Unknown.
        /// </summary>
        Unknown = 0,
        CerecConnectOrder = 1,
        CerecConfig = 2,
        InLab = 3,
        DateTimeService = 4,
        Chat = 5,
        CaseInfo = 6,
        LabProfile = 7,
        InLabOrder = 8,
        // named by the portal client's states managers (043)
        SirodentPortal,
        inConsoleWork,
        inModelProcess,
        // The kinds the partner plugins (045, 046) check for; the same as 016's SiEPortalClientType
        // aliases (046 names User where 045 names Melrora).
        Melrora = CerecConnectOrder,
        User = CerecConnectOrder,
        Cerecondemand = CerecConfig,
    }
}
