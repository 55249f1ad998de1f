/*
 * Represents one tooth element of a restoration with its selection state and the restoration's
 * material and material class, and reports a new selection back to its parent through the action
 * passed at initialisation.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// One tooth of a restoration in the restoration list; selecting it calls the action given at
    /// initialisation.
    /// </summary>
    public class RestorationElementEntryViewModel : IRestorationElementEntryViewModel, INotifyPropertyChanged
    {
        private bool isSelected;
        private string material;
        private string materialClass;
        private Action<IRestorationElementEntryViewModel> changedAction;

        public event PropertyChangedEventHandler PropertyChanged;

        public RestorationElement RestorationElement { get; set; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // The equality check stops repeated writes from raising PropertyChanged or calling
                // the action again; only a change to true calls it, so deselecting notifies
                // nobody.
                if (isSelected == value)
                {
                    return;
                }
                isSelected = value;
                onPropertyChanged();
                if (value)
                {
                    changedAction?.Invoke(this);
                }
            }
        }

        public string Material { get => material; set { material = value; onPropertyChanged(); } }

        public string MaterialClass { get => materialClass; set { materialClass = value; onPropertyChanged(); } }

        /// <summary>
        /// Only one element per tooth: its material and class are those of the restoration.
        /// </summary>
        public void InitWithRestorationAndElement(Restoration restoration, RestorationElement restorationElement, Action<IRestorationElementEntryViewModel> changedAction)
        {
            // When the restoration, its Material or its MaterialClass is null, the matching text
            // becomes null instead of throwing.
            RestorationElement = restorationElement;
            // The action is kept in a field and called from IsSelected; until this method runs the
            // field is null and selecting calls nothing.
            this.changedAction = changedAction;
            Material = restoration?.Material?.Name;
            MaterialClass = restoration?.MaterialClass?.Name;
        }

        private void onPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
