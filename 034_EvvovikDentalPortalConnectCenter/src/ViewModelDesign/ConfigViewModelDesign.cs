/*
 * Supplies an IConfigViewModel with a fixed set of language choices. The constructor fills
 * LanguageConfigs once with six cultures, each paired with its localized name from the Strings
 * resources. Nothing else in the class changes the list afterwards.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Models;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModel;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Properties;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;
using Evvovik.Connect.Logging.Interfaces;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModelDesign
{
    internal class ConfigViewModelDesign : AbstractViewModel, IConfigViewModel
    {
      #region Implementation of IConfigViewModel

      public IReactiveCommand CmdSelectLanguage
      {
        get; private set;
      }

      /// <summary>
      /// Typed as IList but backed by a List, so the private setter stops callers from swapping the
      /// list but not from adding or removing entries.
      /// </summary>
      public IList<LanguageConfig> LanguageConfigs
      {
        get; private set;
      }

      #endregion

      public ConfigViewModelDesign()
      {
        // Entries appear in the list in this order. GetCultureInfo returns a cached, read-only
        // CultureInfo and throws CultureNotFoundException for a tag it does not know, so a
        // mistyped tag here fails the constructor.
        LanguageConfigs = new List<LanguageConfig>
        {
          new LanguageConfig { CultureInfo = CultureInfo.GetCultureInfo("de-DE"), Language = Strings.Languages_deutsch },
          new LanguageConfig { CultureInfo = CultureInfo.GetCultureInfo("en-GB"), Language = Strings.Languages_english },
          new LanguageConfig { CultureInfo = CultureInfo.GetCultureInfo("es-ES"), Language = Strings.Languages_español },
          new LanguageConfig { CultureInfo = CultureInfo.GetCultureInfo("fr-FR"), Language = Strings.Languages_français },
          new LanguageConfig { CultureInfo = CultureInfo.GetCultureInfo("it-IT"), Language = Strings.Languages_italiano },
          new LanguageConfig { CultureInfo = CultureInfo.GetCultureInfo("pt-PT"), Language = Strings.Languages_portuguese },
        };
      }
    }
}
