/*
 * Carries the tooltip text for a single tooth in the tooth selector, built from a fixed tooth
 * number and two editable strings.
 */
namespace Evvovik.PortalClient.Domain.Model.ToothSelector
{
  /// <summary>
  /// Class with information for building a custom tooltip in the ToothSelctor control. 
  /// </summary>
  public class ToothSelectorToolTipInfo
  {
    /// <summary>
    /// Set only by the constructor, so the tooth number cannot change after creation, while both
    /// strings stay null until assigned.
    /// </summary>
    private readonly int toothNumber;
    private string restorationType;
    private string designMode;

    public string DesignMode { get => designMode; set => designMode = value; }

    public string RestorationType { get => restorationType; set => restorationType = value; }

    public int ToothNumber { get => this.toothNumber; }

    public ToothSelectorToolTipInfo(int toothNumber)
    {
      this.toothNumber = toothNumber;
    }

    public override string ToString()
    {
      return string.Format("DesignMode = {0} | RestorationType = {1} | ToothNumber = {2} | ", DesignMode, RestorationType, ToothNumber);
    }
  }
}
