/*
 * Base class for components; its protected constructor lets only subclasses create instances.
 */
namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public abstract class AbstractComponent : IComponent
    {
        protected AbstractComponent()
        {
            
        }
    }

}
