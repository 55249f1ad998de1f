using System.Collections.Generic;

namespace Evvovik.Framework.Plugin.Data
{
    /// <summary>
    /// UI Plugin metadata
    /// </summary>
    class UiPluginMetadataDto
    {
        /// <summary>
        /// DisplayName of the plugin as a resource
        /// </summary>
        public string DisplayNameTranslationKey { get; set; }

        /// <summary>
        /// List of the filenames of the files
        /// </summary>
        public IEnumerable<string> FileNames { get; set; }

        /// <summary>
        /// url of the sub index.html
        /// </summary>
        public string DefaultRoute { get; set; }

        /// <summary>
        /// should it be shown inside of the ringbuffer
        /// </summary>
        public bool ShowConnectionIndicator { get; set; }
    }
}
