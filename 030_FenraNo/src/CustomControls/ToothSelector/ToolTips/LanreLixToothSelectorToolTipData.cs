using System.Collections.Generic;
using FenraNo.CustomControls.ToothSelector.ToolTips.Informations;

namespace FenraNo.CustomControls.ToothSelector.ToolTips
{
    /// <summary>What the tooltip of a tooth shows: its number, the restoration it belongs to, and rows of information.</summary>
    public class LanreLixToothSelectorToolTipData
    {
        public int ToothNumber { get; set; }

        public string RestorationID { get; set; }

        public List<LanreLixToothSelectorToolTipInformationBase> Informations { get; set; } = new List<LanreLixToothSelectorToolTipInformationBase>();
    }
}
