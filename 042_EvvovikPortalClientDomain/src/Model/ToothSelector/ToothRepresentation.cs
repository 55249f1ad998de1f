/*
 * Holds the selector state of one tooth: its number, whether it can be used, its restoration type,
 * its selection state and its tooltip data. Like the other representations, every setter hands its
 * field and property name to Entity's setProperty. ToString lists the five values with pipes and
 * then appends the base entity's text.
 */
using System.Text;
using System.Windows;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.ToothSelector
{
  public class ToothRepresentation : Entity
  {
    /// <summary>
    /// New teeth start enabled, as preparations, in the Default selection state, with tooth number
    /// 0 and no tooltip.
    /// </summary>
    private bool isEnabled = true;
    private int tooth;
    private ToothRestorationType toothRestorationType = ToothRestorationType.Preparation;
    private ToothSelectionState selectionState = ToothSelectionState.Default;
    private ToothSelectorToolTipInfo toothToolTip;

    public bool IsEnabled
    {
      get => this.isEnabled;
      // The name is a literal rather than nameof, so renaming the property also requires editing
      // this string.
      set => this.setProperty(ref this.isEnabled, value,  "IsEnabled");
    }

    public int Tooth
    {
      get => this.tooth;
      set => this.setProperty(ref this.tooth, value, nameof (Tooth));
    }

    public ToothRestorationType ToothRestorationType
    {
      get => this.toothRestorationType;
      set => this.setProperty(ref this.toothRestorationType, value, nameof (ToothRestorationType));
    }

    public ToothSelectionState SelectionState
    {
      get => this.selectionState;
      set => setProperty(ref this.selectionState, value, nameof (SelectionState));
    }

    public ToothSelectorToolTipInfo ToothToolTip
    {
      get => this.toothToolTip;
      // Also uses a literal name, which must keep matching the property.
      set => setProperty(ref this.toothToolTip, value, "ToothToolTip");
    }

    public override string ToString()
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.AppendFormat("IsEnabled = {0} | ", IsEnabled);
      stringBuilder.AppendFormat("Tooth = {0} | ", Tooth);
      stringBuilder.AppendFormat("ToothRestorationType = {0} | ", ToothRestorationType);
      stringBuilder.AppendFormat("SelectionState = {0} | ", SelectionState);
      stringBuilder.AppendFormat("ToothToolTip = {0} | ", ToothToolTip);
      // The base entity's text always comes last, after the pipe that follows ToothToolTip.
      stringBuilder.AppendFormat("{0}", base.ToString());
      return stringBuilder.ToString();
    }
  }
}
