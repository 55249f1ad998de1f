/*
 * Empty base class for view models, with no state or behaviour.
 */
namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public class AbstractViewModel
    {
    }
}
