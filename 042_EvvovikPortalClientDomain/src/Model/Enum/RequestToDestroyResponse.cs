namespace Evvovik.PortalClient.Domain.Model.Enum
{
    using System;

    /// <summary>
    /// None is 0. The transfer members say what is still running when the object is asked to be
    /// destroyed.
    /// </summary>
    public enum RequestToDestroyResponse
    {
        None,
        CanBeDestroyed,
        DownloadingCaseFile,
        UploadingCaseFile,
        DownloadingAdditionalFile,
        UploadingAdditionalFile,
        CreatingOrder,
        Destroyed,
    }
}
