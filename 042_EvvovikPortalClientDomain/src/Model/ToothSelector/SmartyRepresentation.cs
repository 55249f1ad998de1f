/*
 * Holds the display state of one smarty overlay in the tooth selector: whether it is enabled,
 * turned or showing its type, which type it is, and the tooltip data for it. Each setter passes
 * its backing field by reference, with the property's name, to Entity's setProperty instead of
 * assigning it directly. ToString turns all five values into one pipe-separated line and then
 * appends the base entity's own text.
 */
using System.Text;
using System.Windows;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.ToothSelector
{
  public class SmartyRepresentation : Entity
  {
    /// <summary>
    /// Until set, the flags are false, SmartyType is the enum's zero value and ToolTipInfo is null.
    /// </summary>
    private bool isEnabled;
    private bool isTurned;
    private bool isTypeVisible;
    private ToothOverlaySmartyType smartyType;
    private ToothSelectorToolTipInfo toolTipInfo;

    public bool IsEnabled { get => isEnabled; set => this.setProperty(ref this.isEnabled, value, nameof (IsEnabled)); }

    public bool IsTurned { get => isTurned; set => this.setProperty(ref this.isTurned, value, nameof (IsTurned)); }

    public bool IsTypeVisible { get => isTypeVisible; set => this.setProperty<bool>(ref this.isTypeVisible, value, nameof (IsTypeVisible)); }

    public ToothOverlaySmartyType SmartyType { get => smartyType; set => this.setProperty(ref this.smartyType, value, nameof (SmartyType)); }

    public ToothSelectorToolTipInfo ToolTipInfo { get => toolTipInfo; set => this.setProperty(ref this.toolTipInfo, value, nameof (ToolTipInfo)); }

    public override string ToString()
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.AppendFormat("IsEnabled = {0} | ", IsEnabled);
      stringBuilder.AppendFormat("IsTurned = {0} | ", IsTurned);
      stringBuilder.AppendFormat("IsTypeVisible = {0} | ", IsTypeVisible);
      stringBuilder.AppendFormat("SmartyType = {0} | ", SmartyType);
      // A null ToolTipInfo formats as an empty string, not as an error.
      stringBuilder.AppendFormat("ToolTipInfo = {0} | ", ToolTipInfo);
      stringBuilder.AppendFormat("{0}", base.ToString());
      return stringBuilder.ToString();
    }
  }
}
