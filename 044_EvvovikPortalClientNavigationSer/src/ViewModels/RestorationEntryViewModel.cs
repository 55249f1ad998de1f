/*
 * Represents one restoration in a list. InitWithRestoration copies its Uid, material, class and
 * design mode, and builds one element view model per restoration element, resolved from the Unity
 * container and ordered by tooth number. Each element reports its selection back through
 * elementSelected, which records it and forwards it through SelectedRestorationElementChanged. The
 * entry's own selection is forwarded through SelectionStateChanged. ToothNumbers has no field and
 * is recomputed from the element list on each read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Unity;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// One restoration in the restoration list: its teeth, material, class and design mode, and
    /// its elements (one per tooth).
    /// </summary>
    public class RestorationEntryViewModel : IRestorationEntryViewModel, INotifyPropertyChanged
    {
        private readonly IUnityContainer unityContainer;
        private bool isExpanded;
        private bool isSelected;
        private string material;
        private string materialClass;
        private string designMode;
        private List<IRestorationElementEntryViewModel> restorationElementList = new List<IRestorationElementEntryViewModel>();
        private IRestorationElementEntryViewModel selectedRestorationElement;

        public event PropertyChangedEventHandler PropertyChanged;

        public RestorationEntryViewModel(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }

        public Guid Uid { get; set; }

        public bool IsExpanded { get => isExpanded; set { isExpanded = value; onPropertyChanged(); } }

        /// <summary>
        /// As with the element entries, only a change to true calls SelectionStateChanged; writing
        /// the same value again does nothing.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                {
                    return;
                }
                isSelected = value;
                onPropertyChanged();
                if (value)
                {
                    SelectionStateChanged?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// The teeth of the elements in ascending order, e.g. "14, 15, 16".
        /// </summary>
        public string ToothNumbers => string.Join(", ", RestorationElementList.Where(e => e.RestorationElement != null).Select(e => e.RestorationElement.ToothNumber).OrderBy(n => n));

        public string Material { get => material; set { material = value; onPropertyChanged(); } }

        public string MaterialClass { get => materialClass; set { materialClass = value; onPropertyChanged(); } }

        public string DesignMode { get => designMode; set { designMode = value; onPropertyChanged(); } }

        /// <summary>
        /// Replacing the list also raises PropertyChanged for ToothNumbers, because that property
        /// is computed from this list; elements without a RestorationElement are skipped in that
        /// computation.
        /// </summary>
        public List<IRestorationElementEntryViewModel> RestorationElementList
        {
            get => restorationElementList;
            set { restorationElementList = value; onPropertyChanged(); onPropertyChanged(nameof(ToothNumbers)); }
        }

        public Action<IRestorationElementEntryViewModel> SelectedRestorationElementChanged { get; set; }

        public Action<IRestorationEntryViewModel> SelectionStateChanged { get; set; }

        public IRestorationElementEntryViewModel SelectedRestorationElement
        {
            get => selectedRestorationElement;
            set { selectedRestorationElement = value; onPropertyChanged(); }
        }

        /// <summary>
        /// Expects a non-null restoration with a non-null RestorationElements collection, because
        /// both are dereferenced without checks.
        /// </summary>
        public void InitWithRestoration(Restoration restoration)
        {
            Uid = restoration.Uid;
            Material = restoration.Material?.Name;
            MaterialClass = restoration.MaterialClass?.Name;
            // Takes the first non-empty design mode among the elements in their stored order, and
            // null when there is none; for modes null, empty, A and B the result is A.
            DesignMode = restoration.RestorationElements.Select(e => e.DesignMode).FirstOrDefault(d => !string.IsNullOrEmpty(d));
            List<IRestorationElementEntryViewModel> elements = new List<IRestorationElementEntryViewModel>();
            foreach (RestorationElement element in restoration.RestorationElements.OrderBy(e => e.ToothNumber))
            {
                // Each element view model comes from the container, so its concrete type follows
                // the registration of IRestorationElementEntryViewModel.
                IRestorationElementEntryViewModel elementViewModel = unityContainer.Resolve<IRestorationElementEntryViewModel>();
                elementViewModel.InitWithRestorationAndElement(restoration, element, elementSelected);
                elements.Add(elementViewModel);
            }
            // Assigning through the property rather than the field raises the notifications for
            // the list and ToothNumbers once, after all elements are built.
            RestorationElementList = elements;
        }

        /// <summary>
        /// The element is stored before the callback is invoked, so a handler that reads
        /// SelectedRestorationElement already sees the new element.
        /// </summary>
        private void elementSelected(IRestorationElementEntryViewModel element)
        {
            SelectedRestorationElement = element;
            SelectedRestorationElementChanged?.Invoke(element);
        }

        private void onPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
