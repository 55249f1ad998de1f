using System.ComponentModel;
using System.Runtime.CompilerServices;
using FenraNo.CustomControls.ToothSelector.ToolTips;

namespace FenraNo.CustomControls.ToothSelector.Model
{
    /// <summary>How a tooth of the tooth selector is shown.</summary>
    public enum SiEToothSelectionState
    {
        /// <summary>Greyed out; cannot be chosen.</summary>
        Deactivated,

        /// <summary>Carries a restoration, not selected.</summary>
        Inactive,

        /// <summary>Selected.</summary>
        Selected
    }

    /// <summary>Overlay drawn on the teeth for the active restoration type.</summary>
    public enum SiEToothOverlaySmartyType
    {
        None,
        SmartyPoint
    }

    /// <summary>How the elements of a restoration are grouped on the chart.</summary>
    public enum SiEElementGroups
    {
        None,

        /// <summary>Connected elements (bridges) are drawn as one group.</summary>
        ConnectorHasGroup
    }

    /// <summary>
    /// One tooth of the tooth selector (the odontogram): its restoration, selection state, whether it can be
    /// clicked, and the data of its tooltip. The chart binds to these properties.
    /// </summary>
    public class LanreLixToothRepresentation : INotifyPropertyChanged
    {
        private SiEToothRestorationType toothRestorationType = SiEToothRestorationType.NoRestoration;
        private SiEToothSelectionState selectionState = SiEToothSelectionState.Deactivated;
        private bool isEnabled;

        public LanreLixToothRepresentation(int toothNumber)
        {
            ToothNumber = toothNumber;
            TooltipData = new LanreLixToothSelectorToolTipData { ToothNumber = toothNumber };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The FDI number of the tooth.</summary>
        public int ToothNumber { get; }

        public SiEToothRestorationType ToothRestorationType
        {
            get => toothRestorationType;
            set => Set(ref toothRestorationType, value);
        }

        public SiEToothSelectionState SelectionState
        {
            get => selectionState;
            set => Set(ref selectionState, value);
        }

        public bool IsEnabled
        {
            get => isEnabled;
            set => Set(ref isEnabled, value);
        }

        public LanreLixToothSelectorToolTipData TooltipData { get; }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
