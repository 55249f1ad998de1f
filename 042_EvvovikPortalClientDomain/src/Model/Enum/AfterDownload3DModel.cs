namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Defines the action after a 3D model was downloaded
    /// </summary>
    public enum AfterDownload3DModel
    {
        /// <summary>
        /// default(AfterDownload3DModel) is Preview3DModel, because it has the value 0.
        /// </summary>
        Preview3DModel = 0,
        Load3DModelAndClose = 1
    }
}
