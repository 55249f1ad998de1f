using System;
using System.Collections.Generic;
using FenraNo.CustomControls.ToothSelector.Descriptions;
using FenraNo.CustomControls.ToothSelector.Model;

namespace FenraNo.CustomControls.ToothSelector
{
    /// <summary>Tells which tooth was clicked on the tooth selector.</summary>
    public class LanreLixToothSelectorClickEventArgs : EventArgs
    {
        public LanreLixToothSelectorClickEventArgs(int toothNumber)
        {
            ToothNumber = toothNumber;
        }

        public int ToothNumber { get; }
    }

    public delegate void LanreLixToothSelectorClickEventHandler(LanreLixToothSelectorController controller, LanreLixToothSelectorClickEventArgs e);

    /// <summary>
    /// The state of the tooth selector (the odontogram) shared by its views: the 32 permanent teeth by FDI
    /// number, the active restoration type and overlay, and the click on a tooth.
    /// </summary>
    public sealed class LanreLixToothSelectorController
    {
        private static readonly Lazy<LanreLixToothSelectorController> instance =
            new Lazy<LanreLixToothSelectorController>(() => new LanreLixToothSelectorController());

        private LanreLixToothSelectorController()
        {
            Tooths = new Dictionary<int, LanreLixToothRepresentation>();
            for (var quadrant = 1; quadrant <= 4; quadrant++)
            {
                for (var tooth = 1; tooth <= 8; tooth++)
                {
                    var number = quadrant * 10 + tooth;
                    Tooths.Add(number, new LanreLixToothRepresentation(number));
                }
            }
        }

        public static LanreLixToothSelectorController Instance => instance.Value;

        /// <summary>Raised when a tooth of the chart was clicked.</summary>
        public event LanreLixToothSelectorClickEventHandler ElementClicked;

        /// <summary>The teeth by FDI number (11-18, 21-28, 31-38, 41-48).</summary>
        public Dictionary<int, LanreLixToothRepresentation> Tooths { get; }

        /// <summary>The restoration type that a click on a tooth applies.</summary>
        public SiEToothRestorationType ActiveRestorationType { get; set; }

        public SiEToothOverlaySmartyType ActiveSmartyType { get; set; }

        /// <summary>How the elements of the described restorations are grouped.</summary>
        public SiEElementGroups ElementGroup { get; private set; }

        /// <summary>
        /// Shows the descriptions on the chart: each tooth description sets its tooth's restoration type,
        /// selection state, whether it can be clicked, and its tooltip. A tooth number the chart lacks
        /// throws KeyNotFoundException.
        /// </summary>
        public void ApplyDescriptions(List<LanreLixToothSelectorDescriptionBase> descriptions, SiEElementGroups elementGroup)
        {
            ElementGroup = elementGroup;
            foreach (var description in descriptions)
            {
                if (!(description is LanreLixToothSelectorToothDescription toothDescription))
                    continue;

                var tooth = Tooths[toothDescription.Tooth];
                tooth.ToothRestorationType = toothDescription.ToothRestorationType;
                tooth.SelectionState = toothDescription.ToothSelectionState;
                tooth.IsEnabled = toothDescription.IsEnabled;
                tooth.TooltipData.RestorationID = toothDescription.RestorationId;
                tooth.TooltipData.Informations = toothDescription.ToolTipInformations;
            }
        }

        /// <summary>Reports a click on the tooth (from the chart); clicks on teeth that are not enabled are ignored.</summary>
        public void ClickTooth(int toothNumber)
        {
            if (Tooths.TryGetValue(toothNumber, out var tooth) && tooth.IsEnabled)
                ElementClicked?.Invoke(this, new LanreLixToothSelectorClickEventArgs(toothNumber));
        }
    }
}
