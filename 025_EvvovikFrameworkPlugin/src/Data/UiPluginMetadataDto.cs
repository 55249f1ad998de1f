/*
 * Describes a UI plugin: its display-name translation key, file names, default route and whether
 * to show a connection indicator.
 */
namespace Evvovik.Framework.Plugin.Data
{
    using System.Collections.Generic;

    public class UiPluginMetadataDto
    {
        public string DisplayNameTranslationKey { get; set; }

        public IEnumerable<string> FileNames { get; set; }

        public string DefaultRoute { get; set; }

        public bool ShowConnectionIndicator { get; set; }
    }
}
