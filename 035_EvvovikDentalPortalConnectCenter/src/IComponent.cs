namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    /// <summary>
    /// Marker of the client's components (data, download and update managers); it has no members.
    /// </summary>
    public interface IComponent
    {
    }
}
