using System.Collections.Generic;
using FenraNo.CustomControls.ToothSelector.Model;
using FenraNo.CustomControls.ToothSelector.ToolTips.Informations;

namespace FenraNo.CustomControls.ToothSelector.Descriptions
{
    /// <summary>Something the tooth selector is told to show (see LanreLixToothSelectorController.ApplyDescriptions).</summary>
    public abstract class LanreLixToothSelectorDescriptionBase
    {
        /// <summary>The restoration the described element belongs to.</summary>
        public string RestorationId { get; set; }

        public bool IsEnabled { get; set; }

        public List<LanreLixToothSelectorToolTipInformationBase> ToolTipInformations { get; set; } = new List<LanreLixToothSelectorToolTipInformationBase>();
    }

    /// <summary>Describes one tooth: its restoration type, selection state and tooltip rows.</summary>
    public class LanreLixToothSelectorToothDescription : LanreLixToothSelectorDescriptionBase
    {
        /// <summary>The FDI number of the tooth.</summary>
        public int Tooth { get; set; }

        public SiEToothRestorationType ToothRestorationType { get; set; }

        public SiEToothSelectionState ToothSelectionState { get; set; }
    }
}
