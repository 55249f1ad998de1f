/*
 * Empty base type shared by the result classes in these files.
 */
namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public abstract class AbstractWsResult
    {
    }
}
