/*
 * Looks up a component by name and returns it typed as T.
 */
namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public interface IComponentManager
    {
        T GetComponent<T>(string componentName);
    }
}
