using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning restore 1591

namespace Evvovik.ConnectCenter.AutoUpdate.InterfacesNova
{
#pragma warning restore 1591
  public class DefinedProductNames
  {
    public const string CerecOrtho = "CEREC Ortho";

    public const string Cerec = "CEREC";

    public const string CerecGuide = "CEREC Guide";

    public const string CerecPremium = "CEREC Premium";

    public const string CerecPremiumCam = "CEREC Premium Stack";

    public const string ViewCerecPremiumCam = "CEREC Premium CAM";

    public const string Fona = "FONA";

    public const string InLabCam = "inLab Stack";

    public const string ViewInLabCam = "inLab Cam";

    public const string InLab = "inLab";

    public const string InLabPartialFramework = "inLabPartialFramework";

    public const string EvvovikConnect = "Evvovik Connect";

    public const string EvvovikLauncher = "Evvovik Launcher";

    public const string EvvovikConnectCenter = "Evvovik Connect Center";

    /// <summary>
    /// All primary names for the software. Does not include any synonyms thereof.
    /// </summary>
    public static List<string> All = new List<string>() {
        Cerec,
        CerecGuide,
        CerecOrtho,
        CerecPremium,
        CerecPremiumCam,
        Fona,
        InLab,
        InLabCam,
        InLabPartialFramework,
        EvvovikConnect,
        EvvovikConnectCenter,
        EvvovikLauncher
    };

    /// <summary>
    /// Maintained explicitly, a map from synonym to primary name.
    /// If other synonyms come up, they may need to be added here.
    /// </summary>
    static readonly Dictionary<string, string> Synonyms = new Dictionary<string, string>() {
      { "CerecConnect", EvvovikConnect },
      { "InLabCAM", InLabCam },
      { "CerecPremiumCAM", CerecPremiumCam }
    };

    /// <summary>
    /// Convert a value reported from a client to a canonical name corresponding to one
    /// of the <see cref="DefinedProductNames"/>. If there is no match, return clientsProductName.
    /// </summary>
    /// <param name="clientsProductName"></param>
    /// <returns></returns>
    public static string ToProductName(string clientsProductName)
    {
      // Null, empty and whitespace-only input is returned unchanged, which keeps the Replace calls
      // below from meeting null.
      if (string.IsNullOrWhiteSpace(clientsProductName)) {
        return clientsProductName;
      }

      //Init the Synonyms to not be case-sensitive
      var synonymsMap = new Dictionary<string, string>(Synonyms, StringComparer.OrdinalIgnoreCase);

      //Remove ' ' as connectCenter report without spaces while other report with
      var clientsProductNameCompare = clientsProductName.Replace(" ", "");
      // Synonym lookup uses the spaceless, case-insensitive form, so "inLab CAM" maps to "inLab
      // Stack" before the search in All.
      if (synonymsMap.ContainsKey(clientsProductNameCompare))
      {
        clientsProductName = synonymsMap[clientsProductNameCompare];
      }
      
      //Remove ' ' as connectCenter report without spaces while other report with
      clientsProductName = clientsProductName.Replace(" ", "");
      // Compares with spaces removed on both sides and ignoring case, so "inlabstack" and "inLab
      // Stack" both match "inLab Stack".
      var productsFound = All.Select(x => new { x, NoWord = x.Replace(" ", "") })
        .Where(l => l.NoWord.Equals(clientsProductName, StringComparison.OrdinalIgnoreCase)).Select(l => l.x);
      // SingleOrDefault throws if two entries in All collapse to the same spaceless name, so new
      // entries must stay distinct after removing spaces.
      var returnedProduct = productsFound.SingleOrDefault();
      // No match returns the input with its spaces already stripped, not the original text.
      if (String.IsNullOrWhiteSpace(returnedProduct)) {
        return clientsProductName;
      }
      return returnedProduct;
    }

    /// <summary>
    /// Given the installed synonyms, return the canonical product name.
    /// </summary>
    private static readonly Dictionary<string, string> ViewSynonyms = new Dictionary<string, string>()
    {
      {InLabCam, ViewInLabCam},
      {CerecPremiumCam, ViewCerecPremiumCam},
    };

    /// <summary>
    /// Given the installed synonyms, return the db product name corresponding to the UI.
    /// </summary>
    private static readonly Dictionary<string, string> DbSynonyms = new Dictionary<string, string>()
    {
      {ViewInLabCam, InLabCam},
      {ViewCerecPremiumCam, CerecPremiumCam},
    };

    /// <summary>
    /// Convert the given product name to the name that should be displayed in the UI.
    /// </summary>
    /// <param name="product"></param>
    /// <returns></returns>
    public static string ToProductView(string product)
    {
      if (String.IsNullOrWhiteSpace(product)) {
        return product;
      }

      // Lookup is case-sensitive and expects the stored name, such as "inLab Stack".
      if (ViewSynonyms.ContainsKey(product)) {
        return ViewSynonyms[product];
      }
      return product;
    }

    /// <summary>
    /// Convert the given product name from the name that should be displayed in the UI.
    /// </summary>
    /// <param name="product">Product Name that should be displayed in the UI</param>
    /// <returns>Product Name that should be used in the DB</returns>
    public static string FromProductView(string product)
    {
      if (String.IsNullOrWhiteSpace(product)) {
        return product;
      }

      // Reverses ViewSynonyms, so both maps must be changed together to keep the round trip
      // intact.
      if (DbSynonyms.ContainsKey(product)) {
        return DbSynonyms[product];
      }
      return product;
    }

    /// <summary>
    /// Whether two product names are equivalent
    /// </summary>
    /// <param name="registryName"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool IsEqual(string registryName, string name)
    {
      // ToProductName returns null for null input, so Replace here throws when either argument is
      // null.
      var name1 = ToProductName(registryName).Replace(" ", "");
      var name2 = ToProductName(name).Replace(" ", "");
      // Names are compared case-sensitively here, although ToProductName matches
      // case-insensitively.
      return name1.Equals(name2);
    }
  }
}
