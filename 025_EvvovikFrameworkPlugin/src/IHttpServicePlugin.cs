/*
 * Contract for HTTP services that load, register with a registry, unregister, and expose their
 * last framework exception.
 */
using System;

namespace Evvovik.Framework.Plugin
{
    public interface IHttpServicePlugin
    {
        bool IsRegisteredRegistryController { get; }
        bool LoadAndRegister();
        bool RegisterRegistryController();
        void UnRegister();
        Exception FrameworkException { get; }
    }
}
