/*
 * Exposes a language-selection command plus the list of LanguageConfig entries the configuration
 * view can choose from.
 */
using System.Collections.Generic;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Models;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces
{
    public interface IConfigViewModel
    {
        IReactiveCommand CmdSelectLanguage { get; }
        IList<LanguageConfig> LanguageConfigs { get; }
    }
}
