namespace FenraNo.CustomControls.ToothSelector.ToolTips.Informations
{
    /// <summary>A row of a tooth's tooltip: a caption (first column) and its value (second column).</summary>
    public abstract class LanreLixToothSelectorToolTipInformationBase
    {
        public string FirstColumn { get; set; } = string.Empty;

        public string SecondColumn { get; set; } = string.Empty;
    }

    /// <summary>A plain caption-and-value row of a tooth's tooltip.</summary>
    public class LanreLixToothSelectorToolTipItemInformation : LanreLixToothSelectorToolTipInformationBase
    {
    }
}
