/*
 * Declares the calls the host makes on the portal controller and the one event the host can
 * subscribe to. Initialize takes control data, environment data and a GUI container and answers
 * with a control message. The other calls pass on visibility, environment data, case status, order
 * messages and case file requests.
 */
using System;
using SiCommonPortalInterface;

namespace SiCommonPortalController
{
    /// <summary>What the host (the CAD program) calls on the portal controller.</summary>
    public interface SiIPortalController
    {
        event Action<SiEPortalReceiveOrderMessage, string, string, string> OnSendReceiveOrderMessageResponse;

        SiEPortalControlMessage Initialize(LanreLixPortalControlData controlData, LanreLixPortalEnvironmentData environmentData, object guiContainer);
        void PassVisibilityToClient(SiEPortalVisibilityMode mode, SiEPortalClientType clientToInform);
        void PassEnvironmentDataToClient(LanreLixPortalEnvironmentData environmentData);
        void CaseStatusChanged(SiEPortalCaseStatus status);
        /// <summary>
        /// orderNumber may be left out and then arrives as null.
        /// </summary>
        void DoSendReceiveOrderMessage(SiEPortalReceiveOrderMessage message, String portalClientId, String fileName, String orderNumber = null);
        void OnOpenCaseFile(String fileName, String orderNumber);
        void OnRequest3DModelVisibility(SiEPortalVisibilityMode visibility, String fileNameRestoration);
    }
}
