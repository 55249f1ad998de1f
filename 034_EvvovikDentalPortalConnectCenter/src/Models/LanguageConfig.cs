/*
 * Pairs a CultureInfo with the text shown for it in a language list.
 */
using System.Globalization;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Models
{
    public class LanguageConfig
    {
      public CultureInfo CultureInfo { get; set; }

      public string Language { get; set; }
    }
}
