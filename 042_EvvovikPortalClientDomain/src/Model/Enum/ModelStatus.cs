/*
 * 3D model preview and load states, all implicitly numbered upward from None (0).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum ModelStatus
    {
        None,
        Preview3DModelConfirm,
        Hide3DModelConfirm,
        Preview3DModelFailed,
        Hide3DModelFailed,
        // named by the portal client's states managers (043)
        Closed,
        Initialized,
        LoadFinished,
        Loaded,
        Loading,
        LoadingStarted,
    }
}
