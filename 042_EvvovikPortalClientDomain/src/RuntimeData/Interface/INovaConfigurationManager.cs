using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    /// <summary>
    /// Typed read and write of portal configuration by scope and key. IPortalManagerHub inherits
    /// this interface, so any member added here must also be implemented by every hub.
    /// </summary>
    public interface INovaConfigurationManager
    {
        /// <summary>
        /// String and int counterparts of CallGetPortalConfigBool. They take the same scope, key
        /// and fallback value.
        /// </summary>
        string CallGetPortalConfigString(ConfigScope scope, string key, string defaultValue);
        int CallGetPortalConfigInt(ConfigScope scope, string key, int defaultValue);

        /// <summary>
        /// Calls GetPortalConfigBool with the key and scope given.
        /// </summary>
        /// <param name="scope">See <see cref="ConfigScope"/>.</param>
        /// <param name="key">The Config-Key that should be loaded.</param>
        /// <param name="defaultValue">A bool that should be returned if the key was not found or failed.</param>
        bool CallGetPortalConfigBool(ConfigScope scope, string key, bool defaultValue);

        /// <summary>
        /// Calls SetPortalConfigString with the key and desired value and sets the scope for it.
        /// </summary>
        /// <param name="scope">See <see cref="ConfigScope"/>.</param>
        /// <param name="key">The Config-Key that should be set.</param>
        void CallSetPortalConfigString(ConfigScope scope, string key, string valueToSet);

        /// <summary>
        /// Calls SetPortalConfigInt with the key and desired value and sets the scope for it.
        /// </summary>
        /// <param name="scope">See <see cref="ConfigScope"/>.</param>
        /// <param name="key">The Config-Key that should be set.</param>
        void CallSetPortalConfigInt(ConfigScope scope, string key, int valueToSet);

        /// <summary>
        /// Calls SetPortalConfigBool with the key and desired value and sets the scope for it.
        /// </summary>
        /// <param name="scope">See <see cref="ConfigScope"/>.</param>
        /// <param name="key">The Config-Key that should be set.</param>
        void CallSetPortalConfigBool(ConfigScope scope, string key, bool valueToSet);
    }
}
