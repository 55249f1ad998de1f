/*
 * Markup extension that turns a template name into a pack URI for a XAML file. Under the 2019
 * control style it uses the Fluent folder, otherwise the Default folder.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using FenraNo;

namespace Evvovik.PortalClient.NavigationService
{
  public class TemplateSelector : MarkupExtension
  {
    public string TemplateBaseLocation { get; set; } = "pack://application:,,,/Evvovik.PortalClient.ApplicationControlLibrary;component/Styles/CustomControls";

    public string TemplateName { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (LanreLixThemeSettings.CurrentControlStyle == EControlStyle.Style_2019)
      {
        // With TemplateName "Button" this gives the base location plus /Fluent/Button.xaml.
        var sourceString = TemplateBaseLocation + "/Fluent/" + TemplateName + ".xaml";
        var source = new Uri(sourceString);
        try
        {
          // Setting Source loads the file, so an IOException here falls through to the Default
          // URI.
          var resourceDictionary = new ResourceDictionary {Source = source};
          return source;
        }
        catch (System.IO.IOException)
        {
        }
      }

      return new Uri(TemplateBaseLocation + "/Default/" + TemplateName + ".xaml");
    }
  }
}
