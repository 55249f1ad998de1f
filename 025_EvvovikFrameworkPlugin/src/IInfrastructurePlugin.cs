/*
 * Contract for a component that starts, stops and has a settable base address.
 */
namespace Evvovik.Framework.Plugin
{
    public interface IInfrastructurePlugin
    {
        bool IsStarted { get; }
        string BaseAddress { get; set; }
        void Start();
        void Stop();
    }
}
