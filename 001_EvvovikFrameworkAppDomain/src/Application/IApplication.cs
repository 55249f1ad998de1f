namespace Evvovik.Framework.Application.Interface
{
    /// <summary>
    /// What a program hands to the framework: its names and addresses, and the StartInfo that the
    /// plugin AppDomain fills while it starts.
    /// </summary>
    public interface IApplication
    {
        StartInfo StartInfo { get; }
        string ProductName { get; }
        string Version { get; }
        string HostingAddress { get; }
        string FrameworkAddress { get; }
        string AppDomainAddress { get; }
        string AppDataFolder { get; }
        string ConfigurationUri { get; }

        /// <summary>True when all went well, false for a warning, null for an error; the message says which.</summary>
        bool? GetFrameworkResult(out string message);
    }
}
