/*
 * Keeps a list of restoration entry view models for the current order in step with a tooth chart
 * held by the LanreLixToothSelectorController singleton, so that selecting in one highlights the
 * other. setOrder rebuilds OrderRestorations and, unless the order is one restoration with no
 * tooth, fills the chart with per-tooth descriptions through initOdontogram. Chart clicks (the
 * ElementClicked event or SelectToothCommand) are mapped from a tooth number to the first matching
 * element. The two callbacks wired into each entry carry selections from the list back to the
 * chart. The state shared by both directions is the singleton's Tooths dictionary, which
 * resetOdontogramm redraws from currentOrder before every highlight, and
 * currentRestorationElementToothNumber, which makes a repeat click on the same tooth do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using FenraNo;
using FenraNo.CustomControls.ToothSelector;
using FenraNo.CustomControls.ToothSelector.Descriptions;
using FenraNo.CustomControls.ToothSelector.Model;
using FenraNo.CustomControls.ToothSelector.ToolTips.Informations;
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;
using PortalMessageBoxType = Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType;
using SiEStringResource = Evvovik.PortalClient.Domain.PortalClientResourceManager.SiEStringResource;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// Derived view models supply the order through setOrder, and this base class maps between the
    /// restoration list and the chart. The chart state is reached through
    /// LanreLixToothSelectorController.Instance, so it is not kept per view model.
    /// </summary>
    public abstract class ToothSelectorViewModelBase : ViewModelBase
    {
        #region fields

        /// <summary>
        /// Registered as a dependency property so views can bind to the list. The default list
        /// given in the metadata is one object shared by every instance that never sets its own
        /// value, which is why the constructor assigns a fresh list.
        /// </summary>
        public static readonly DependencyProperty OrderRestorationsProperty = DependencyProperty.Register("OrderRestorations",
                                                                                                          typeof (
                                                                                                              List
                                                                                                              <
                                                                                                                  IRestorationEntryViewModel
                                                                                                                  >),
                                                                                                          typeof (
                                                                                                              ToothSelectorViewModelBase),
                                                                                                          new PropertyMetadata(
                                                                                                              new List
                                                                                                                  <
                                                                                                                      IRestorationEntryViewModel
                                                                                                                      >()));
        /// <summary>
        /// Used to resolve a new IRestorationEntryViewModel for each restoration when an order is
        /// set.
        /// </summary>
        private readonly IUnityContainer unityContainer;
        /// <summary>
        /// Supplies tooth numbers and the translated texts shown in chart tooltips.
        /// </summary>
        private readonly IToothHelper toothHelper;
        /// <summary>
        /// Created lazily by SelectToothCommand.
        /// </summary>
        private ICommand selectToothCommand;
        private PortalClientType portalClientType;
        /// <summary>
        /// Tooth number of the element last selected through setSelectedRestorationElement; a later
        /// click on that same tooth is ignored. It is set back to 0 when a whole restoration is
        /// highlighted, so the next click on any tooth selects again.
        /// </summary>
        private int currentRestorationElementToothNumber;

        #endregion

        #region constructor

        protected ToothSelectorViewModelBase(IRuntimeData runtimeData,
                                             IMessageHandler messageHandler,
                                             IToothHelper toothHelper,
                                             IUnityContainer unityContainer) : base(runtimeData, messageHandler)
        {
            // Gives this instance its own list instead of the metadata default; setOrder clears
            // and refills this same list in place.
            SetValue(OrderRestorationsProperty, new List<IRestorationEntryViewModel>());
            // Each instance subscribes to the singleton's event, so one click on the chart is
            // handled by every instance still subscribed.
            LanreLixToothSelectorController.Instance.ElementClicked += OnElementClicked;
            this.unityContainer = unityContainer;
            this.toothHelper = toothHelper;
            PortalClientType = runtimeData.ClientType;
            // Tooltip numbers are set once here; resetOdontogramm and the select methods change
            // only type, state and enabled flags, not TooltipData.
            initTeeth();
        }

        #endregion

        #region methods


        /// <summary>
        /// Handler for the chart's ElementClicked event; it passes the clicked tooth on to the same
        /// lookup that SelectToothCommand uses.
        /// </summary>
        private void OnElementClicked(LanreLixToothSelectorController controller, LanreLixToothSelectorClickEventArgs e)
        {
            setSelectedRestorationElementByToothNumber(e.ToothNumber);
        }

        /// <summary>
        /// Redraws the chart from the order. Every tooth is first cleared and disabled, then each
        /// tooth used by a restoration element gets its computed type and the Inactive state, and
        /// is enabled again. Callers mark the teeth to highlight as Selected only after this, so it
        /// has to run first.
        /// </summary>
        private void resetOdontogramm()
        {
            resetTeeth();
            foreach (Restoration restoration in currentOrder.Restorations)
            {
                List<RestorationElement> restorationElements = restoration.RestorationElements;
                // Holds the last failure of the current restoration only; it is reset for each
                // restoration, so the summary below is reported once per restoration that had an
                // unknown tooth.
                KeyNotFoundException keyNotFoundException = null;
                foreach (RestorationElement restorationElement in restorationElements)
                {
                    try
                    {
                        // A tooth number of -1 marks an element without a tooth; skipping it keeps
                        // such elements out of the dictionary lookup.
                        if (restorationElement.ToothNumber != -1)
                        {
                            // BaseType is used when it has text, with Type as the fallback, and it
                            // is combined with the design mode to choose how the tooth is drawn.
                            LanreLixToothSelectorController.Instance.Tooths[restorationElement.ToothNumber].
                                ToothRestorationType =
                                ToothHelper.CalculateRestorationType(
                                    !string.IsNullOrWhiteSpace(restorationElement.BaseType)
                                        ? restorationElement.BaseType
                                        : restorationElement.Type, restorationElement.DesignMode);
                            LanreLixToothSelectorController.Instance.Tooths[restorationElement.ToothNumber].SelectionState =
                                SiEToothSelectionState.Inactive;
                            LanreLixToothSelectorController.Instance.Tooths[restorationElement.ToothNumber].IsEnabled = true;
                        }
                    }
                    catch (KeyNotFoundException e)
                    {
                        // Each unknown tooth is reported on its own with the boolean argument
                        // false, and the loop goes on with the next element.
                        keyNotFoundException = e;
                        messageHandler.HandleException(e, false, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.AT_Error,
                                                  SiEStringResource.TOOTH_SELECTOR_RESTORATION_NOT_FOUND_ODONTOGRAM_EXCEPTION_4001,
                                                  SiEStringResource.TOOTH_SELECTOR_RESTORATION_NOT_FOUND_ODONTOGRAM_EXCEPTION_4001_SOLUTION,
                                                  true, true, LogType.Error, String.Format("ToothNumber '{0}' was not found in list.", restorationElement.ToothNumber));
                    }
                }
                // Once all elements of this restoration are done, one further report with the
                // boolean argument true refers back to the single ones.
                if (keyNotFoundException != null)
                {
                    messageHandler.HandleException(keyNotFoundException, true, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.AT_Error,
                                              SiEStringResource.TOOTH_SELECTOR_RESTORATION_NOT_FOUND_ODONTOGRAM_EXCEPTION_4001,
                                              SiEStringResource.TOOTH_SELECTOR_RESTORATION_NOT_FOUND_ODONTOGRAM_EXCEPTION_4001_SOLUTION,
                                              true, true, LogType.Error, " At least one ToothNumber was not found in list. See earlier exceptions for reference.");
                }
            }
        }

        /// <summary>
        /// Sets every tooth in the chart to UNDEFINED, Deactivated and disabled. It is used alone
        /// when the order has no teeth to show, and as the first step of resetOdontogramm.
        /// </summary>
        private void resetTeeth()
        {
            // Writes go through the indexer with an existing key and change properties of the
            // tooth objects, not the dictionary itself, so the enumeration is not disturbed.
            foreach (KeyValuePair<int, LanreLixToothRepresentation> keyValuePair in LanreLixToothSelectorController.Instance.Tooths)
            {
                LanreLixToothSelectorController.Instance.Tooths[keyValuePair.Key].ToothRestorationType =
                    SiEToothRestorationType.UNDEFINED;
                LanreLixToothSelectorController.Instance.Tooths[keyValuePair.Key].SelectionState =
                    SiEToothSelectionState.Deactivated;
                LanreLixToothSelectorController.Instance.Tooths[keyValuePair.Key].IsEnabled = false;
            }
        }

        /// <summary>
        /// Highlights all teeth of one restoration. The chart is redrawn, then every element's
        /// tooth is set to Selected. Unknown tooth numbers are reported but do not stop the
        /// remaining elements.
        /// </summary>
        private void setSelectedRestoration(Restoration restoration)
        {
            resetOdontogramm();
            // Forgets the last clicked tooth, so clicking one of these teeth afterwards still
            // selects its single element instead of being ignored.
            currentRestorationElementToothNumber = 0;

            foreach (RestorationElement restorationElement in restoration.RestorationElements)
            {
                try
                {
                    LanreLixToothSelectorController.Instance.Tooths[restorationElement.ToothNumber].SelectionState =
                        SiEToothSelectionState.Selected;
                }

                catch (KeyNotFoundException e)
                {

                    messageHandler.HandleException(e, false, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.AT_Error,
                                              SiEStringResource.TOOTH_SELECTOR_RESTORATION_NOT_FOUND_ODONTOGRAM_EXCEPTION_4001,
                                              SiEStringResource.TOOTH_SELECTOR_RESTORATION_NOT_FOUND_ODONTOGRAM_EXCEPTION_4001_SOLUTION,
                                              true, true, LogType.Error, String.Format("ToothNumber '{0}' was not found in list.", restorationElement.ToothNumber));
                }
            }
        }

        /// <summary>
        /// Maps a tooth number to an element. Restorations are searched in list order, and inside
        /// each one the first element on that tooth is taken. Example: entries [14] and [15, 16]
        /// with tooth 16 give the 16 element of the second entry. When nothing matches, everything
        /// stays as it is.
        /// </summary>
        private void setSelectedRestorationElementByToothNumber(int toothNumber)
        {
            // get the first restoration element whose tooth number matches
            var restorationToSelectedRestorationElement =
                OrderRestorations.Select(
                    x => x.RestorationElementList.FirstOrDefault(y => y.RestorationElement.ToothNumber == toothNumber))
                    .FirstOrDefault(x => x != null);

            if (restorationToSelectedRestorationElement != null)
            {
                setSelectedRestorationElementCheckToothNumber(restorationToSelectedRestorationElement);
            }
        }

        /// <summary>
        /// Ignores a repeat selection of the tooth that is already current, so clicking the same
        /// tooth twice neither redraws the chart nor resets the list.
        /// </summary>
        private void setSelectedRestorationElementCheckToothNumber(
            IRestorationElementEntryViewModel restorationElement)
        {
            if (currentRestorationElementToothNumber != restorationElement.RestorationElement.ToothNumber)
            {
                setSelectedRestorationElement(restorationElement);
            }
        }

        /// <summary>
        /// Selects one element in both views. The chart is redrawn and only that element's tooth is
        /// set to Selected. Then each list entry is collapsed and deselected, and only the entry
        /// holding the element is selected or expanded again.
        /// </summary>
        private void setSelectedRestorationElement(IRestorationElementEntryViewModel restorationElement)
        {
            // Recorded before the redraw, so setSelectedRestorationElementCheckToothNumber sees
            // this tooth as current even if the chart update below fails.
            currentRestorationElementToothNumber = restorationElement.RestorationElement.ToothNumber;
            resetOdontogramm();

            try
            {
                LanreLixToothSelectorController.Instance.Tooths[restorationElement.RestorationElement.ToothNumber].
                    SelectionState = SiEToothSelectionState.Selected;
            }
            catch (KeyNotFoundException e)
            {
                messageHandler.HandleException(e, false, PortalMessageBoxType.eMBT_IconWarning, SiEStringResource.AT_Error, SiEStringResource.TOOTH_SELECTOR_RESTORATION_NOT_FOUND_ODONTOGRAM_EXCEPTION_4001, SiEStringResource.TOOTH_SELECTOR_RESTORATION_NOT_FOUND_ODONTOGRAM_EXCEPTION_4001_SOLUTION, true, true, LogType.Error, String.Format("ToothNumber '{0}' was not found in list.", restorationElement.RestorationElement.ToothNumber));
            }
            foreach (IRestorationEntryViewModel restorationEntryViewModel in OrderRestorations)
            {
                restorationEntryViewModel.IsExpanded = false;
                restorationEntryViewModel.IsSelected = false;
                // Contains relies on the element view models' Equals, the same test used in the
                // loop below.
                if (restorationEntryViewModel.RestorationElementList.Contains(restorationElement))
                {
                    // MiddleLayer does not contain "SelectedRestorationElement" -> we need to set it!
                    if (restorationEntryViewModel.RestorationElementList.Count > 1)
                    {
                        // When there are several elements, the entry is expanded rather than
                        // selected, and the matching element becomes its
                        // SelectedRestorationElement.
                        foreach (IRestorationElementEntryViewModel element in restorationEntryViewModel.RestorationElementList)
                        {
                            if (element.Equals(restorationElement))
                            {
                                // The other elements are deselected only when the selection
                                // actually changes; choosing the element that is already selected
                                // skips this step.
                                if (restorationEntryViewModel.SelectedRestorationElement == null ||
                                    !restorationEntryViewModel.SelectedRestorationElement.Equals(restorationElement))
                                {
                                    foreach (IRestorationElementEntryViewModel el in
                                        restorationEntryViewModel.RestorationElementList)
                                    {
                                        el.IsSelected = false;
                                    }

                                    element.IsSelected = true;
                                    restorationEntryViewModel.SelectedRestorationElement = element;
                                }

                                restorationEntryViewModel.IsExpanded = true;
                                // The break stops at the first equal element, so at most one
                                // element is marked.
                                break;
                            }
                        }
                    }
                    else
                    {
                        // only select if the RestorationElementList is not empty
                        if (restorationEntryViewModel.RestorationElementList.FirstOrDefault() != null)
                        {
                            // For an entry with exactly one element, the entry itself is marked
                            // selected and is not expanded.
                            restorationEntryViewModel.IsSelected = true;
                        }
                    }
                }
                else
                {
                    // Entries that do not hold the element lose any element selection, so
                    // afterwards only one entry shows a selected element.
                    foreach (var e in restorationEntryViewModel.RestorationElementList)
                        e.IsSelected = false;
                    restorationEntryViewModel.SelectedRestorationElement = null;
                }
            }
        }

        /// <summary>
        /// Command handler. The parameter is turned into text and then parsed, so both the int 16
        /// and the string "16" select tooth 16; null or non-numeric values are ignored.
        /// </summary>
        private void selectTooth(object parameter)
        {
            if (parameter != null)
            {
                int toothNumber = 0;
                if (int.TryParse(parameter.ToString(), out toothNumber))
                {
                    setSelectedRestorationElementByToothNumber(toothNumber);
                }
            }
        }

        /// <summary>
        /// Labels every tooth's tooltip with its dictionary key, which serves as both the tooth
        /// number and the restoration id text.
        /// </summary>
        private void initTeeth()
        {
            foreach (KeyValuePair<int, LanreLixToothRepresentation> keyValuePair in LanreLixToothSelectorController.Instance.Tooths)
            {
                LanreLixToothSelectorController.Instance.Tooths[keyValuePair.Key].TooltipData.ToothNumber = keyValuePair.Key;
                LanreLixToothSelectorController.Instance.Tooths[keyValuePair.Key].TooltipData.RestorationID = keyValuePair.Key.ToString();
            }
        }

        /// <summary>
        /// Builds one description per tooth from the current order and hands them all to the chart
        /// at once. When several elements share a tooth, the first one creates the description and
        /// later ones only merge into its tooltip rows. Called from setOrder when the order has
        /// teeth to show.
        /// </summary>
        protected void initOdontogram()
        {
            LanreLixToothSelectorController.Instance.ActiveRestorationType = SiEToothRestorationType.INLAY;
            LanreLixToothSelectorController.Instance.ActiveSmartyType = SiEToothOverlaySmartyType.SmartyPoint;
            List<LanreLixToothSelectorToothDescription> toothDescriptions = new List<LanreLixToothSelectorToothDescription>();

            SiEElementGroups elementGroup = SiEElementGroups.ConnectorHasGroup;

            // The labels carry a trailing colon and also serve as keys to find rows again when
            // merging, so creation and lookup must use these same strings.
            string materialClassLabel = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MATERIAL_CLASS) + ":";
            string materialLabel = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.INFO_RESTORATION_MATERIAL) + ":";
            string designModeLabel = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.INFO_RESTORATION_DESIGNMODE) + ":";
            string manufacturerLabel = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.INFO_RESTORATION_MANUFACTURER) + ":";

            // Redraws the chart from the order before the descriptions are applied.
            resetOdontogramm();

            foreach (Restoration restoration in currentOrder.Restorations)
            {
                foreach (RestorationElement element in restoration.RestorationElements)
                {
                    // At most one description exists per tooth, because a new one is added only
                    // when this lookup finds none, so SingleOrDefault returns one or nothing.
                    LanreLixToothSelectorToothDescription toothDescription = toothDescriptions
                        .SingleOrDefault(x => x.Tooth == element.ToothNumber);

                    // Merge path, where only rows that already exist are extended. The material,
                    // manufacturer and material class rows exist only for products whose name
                    // contains "inlab", so for other products those lookups return null and
                    // nothing is appended.
                    if (toothDescription != null)
                    {
                        // Material Class
                        var materialClass = toothDescription.ToolTipInformations.SingleOrDefault(
                            x => x.FirstColumn.Contains(materialClassLabel));
                        var toothMaterialClass = toothHelper.TranslationMaterialClass(restoration.MaterialClass.Name);

                        // Values are appended separated by commas. Contains is a substring test,
                        // so text already present, even as part of a longer value, is not added
                        // again. Example: material "A" and then "B" on one tooth gives "A, B".
                        if (materialClass != null && !materialClass.SecondColumn.Contains(toothMaterialClass))
                        {
                            materialClass.SecondColumn += ", " + toothMaterialClass;
                        }

                        // Material
                        var material = toothDescription.ToolTipInformations.SingleOrDefault(
                            x => x.FirstColumn.Equals(materialLabel));

                        if (material != null && !material.SecondColumn.Contains(restoration.Material.Name))
                        {
                            material.SecondColumn += ", " + restoration.Material.Name;
                        }

                        // Manufacturer
                        var toothManufacturer = toothHelper.TranslateDesignMode(restoration.Material.Company);

                        // The manufacturer text above comes from TranslateDesignMode on the
                        // material's company, the same call used when the row is created.
                        var manufacturer = toothDescription.ToolTipInformations.SingleOrDefault(
                            x => x.FirstColumn.Equals(manufacturerLabel));

                        if (manufacturer != null && !manufacturer.SecondColumn.Contains(toothManufacturer))
                        {
                            manufacturer.SecondColumn += ", " + toothManufacturer;
                        }


                        // Designmode
                        var designMode = toothDescription.ToolTipInformations.SingleOrDefault(
                            x => x.FirstColumn.Contains(designModeLabel));

                        // Layered design modes are not listed layer by layer. If either the
                        // existing row or this element mentions toplayer or bottomlayer, ignoring
                        // case, the row is replaced by the "none" resource text.
                        if (designMode != null 
                            && (designMode.SecondColumn.ToLower().Contains("toplayer")
                                || designMode.SecondColumn.ToLower().Contains("bottomlayer")
                                || element.DesignMode.ToLower().Contains("toplayer")
                                || element.DesignMode.ToLower().Contains("bottomlayer")))
                        {
                            designMode.SecondColumn =
                                PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.NONE);
                        }
                    }
                    else
                    {
                        // The tooltip shows the number from the helper, while the description's
                        // Tooth key below uses element.ToothNumber directly.
                        int tooth = toothHelper.GetToothNumber(element);
                        string elementDesignMode = element.DesignMode;

                        // This product test is exact and case-sensitive; only when it passes is
                        // the design mode mapped using the restoration type before translation.
                        if (runtimeData.ControlData.ComProductInfo.Product.Equals("CEREC"))
                        {
                            elementDesignMode = ToothHelper.MapDesignModeForCerec(element.DesignMode, restoration.Type);
                        }

                        var toolTipInformation = new List<LanreLixToothSelectorToolTipInformationBase>();
                        toolTipInformation.Add(new LanreLixToothSelectorToolTipItemInformation
                                                   {
                                                       FirstColumn =
                                                           PortalClientResourceManager.Instance.GetResourceString(
                                                               SiEStringResource.INFO_RESTORATION_TOOTH_NUMBER) + ":",
                                                       SecondColumn = tooth.ToString()
                                                   });
                        toolTipInformation.Add(new LanreLixToothSelectorToolTipItemInformation
                                                   {
                                                       FirstColumn =
                                                           PortalClientResourceManager.Instance.GetResourceString(
                                                               SiEStringResource.INFO_RESTORATION_PREPARATION) + ":",
                                                       SecondColumn =
                                                           toothHelper.TranslateRestorationType(element.Type)
                                                   });

                        toolTipInformation.Add(new LanreLixToothSelectorToolTipItemInformation
                                                   {
                                                       FirstColumn = designModeLabel,
                                                       SecondColumn =
                                                           toothHelper.TranslateDesignMode(elementDesignMode)
                                                   });
                        // Unlike the CEREC test above, this one lowercases the product name and
                        // matches a substring.
                        if (runtimeData.ControlData.ComProductInfo.Product.ToLower().Contains("inlab"))
                        {
                            toolTipInformation.Add(new LanreLixToothSelectorToolTipItemInformation
                            {
                                FirstColumn =
                                    manufacturerLabel,
                                SecondColumn =
                                    toothHelper.TranslateDesignMode(restoration.Material.Company)
                            });

                            toolTipInformation.Add(new LanreLixToothSelectorToolTipItemInformation
                            {
                                FirstColumn =
                                    materialLabel,
                                SecondColumn =
                                    restoration.Material.Name
                            });

                            toolTipInformation.Add(new LanreLixToothSelectorToolTipItemInformation
                            {
                                FirstColumn =
                                    materialClassLabel,
                                SecondColumn =
                                    toothHelper.TranslationMaterialClass(restoration.MaterialClass.Name)
                            });
                        }


                        // Uses the same type rule as resetOdontogramm, so the description agrees
                        // with the redrawn chart.
                        var restorationType = ToothHelper.CalculateRestorationType(
                            !string.IsNullOrWhiteSpace(element.BaseType) ? element.BaseType : element.Type,
                            element.DesignMode);

                        // A new tooth starts enabled and Inactive, as in resetOdontogramm; the
                        // select methods apply the highlight later.
                        toothDescription = new LanreLixToothSelectorToothDescription
                                               {
                                                   IsEnabled = true,
                                                   RestorationId = element.ToothNumber.ToString(),
                                                   ToothRestorationType = restorationType,
                                                   Tooth = element.ToothNumber,
                                                   ToothSelectionState = SiEToothSelectionState.Inactive,
                                                   ToolTipInformations = toolTipInformation
                                               };
                        toothDescriptions.Add(toothDescription);
                    }
                }
            }

            // All descriptions are applied in one call, together with the ConnectorHasGroup
            // element group chosen above.
            LanreLixToothSelectorController.Instance.ApplyDescriptions(toothDescriptions.Cast<LanreLixToothSelectorDescriptionBase>().ToList(), elementGroup);
        }
        #endregion
        /// <summary>
        /// Rebuilds OrderRestorations for a new order. When isShowingSingleUnit is false, the chart
        /// is cleared and the list gets one entry per restoration. Otherwise the chart is filled,
        /// and restorations with the same ToothNumbers are merged into one entry.
        /// </summary>
        protected override void setOrder(Order newValue)
        {
            base.setOrder(newValue);

            // isShowingSingleUnit is false only for exactly one restoration whose first element
            // has tooth number -1. Example: two restorations give true by count, and one
            // restoration on tooth 16 gives true. A single restoration without elements yields
            // null, which is not -1, so it also gives true.
            bool isShowingSingleUnit = currentOrder.Restorations.Count != 1 || currentOrder.Restorations.FirstOrDefault()?.RestorationElements.FirstOrDefault()?.ToothNumber != -1;

            // The list instance from the constructor is cleared and reused, not replaced.
            OrderRestorations.Clear();

            if (!isShowingSingleUnit)
            {
                // With no teeth to show, every tooth is disabled and no descriptions are applied.
                resetTeeth();
                // Entries follow SortOrder, which also decides which entry is selected first
                // further below.
                foreach (Restoration restoration in currentOrder.Restorations.OrderBy(r => r.SortOrder))
                {
                    // Each restoration gets a fresh view model from the container, wired to this
                    // class's callbacks so that actions in the list come back into the chart.
                    IRestorationEntryViewModel vm = unityContainer.Resolve<IRestorationEntryViewModel>();
                    vm.SelectedRestorationElementChanged = selectedRestorationElementChanged;
                    vm.InitWithRestoration(restoration);
                    vm.SelectionStateChanged = selectionStateChanged;
                    OrderRestorations.Add(vm);
                }
            }
            else
            {
                initOdontogram();
                foreach (Restoration restoration in currentOrder.Restorations.OrderBy(r => r.SortOrder))
                {
                    IRestorationEntryViewModel vm = unityContainer.Resolve<IRestorationEntryViewModel>();
                    vm.SelectedRestorationElementChanged = selectedRestorationElementChanged;
                    vm.InitWithRestoration(restoration);
                    vm.SelectionStateChanged = selectionStateChanged;
                    // An entry already in the list with the same ToothNumbers (compared with ==)
                    // takes over this restoration's elements, and vm itself is then dropped.
                    IRestorationEntryViewModel mlRestoration = OrderRestorations.SingleOrDefault(x => x.ToothNumbers == vm.ToothNumbers);
                    if (mlRestoration != null)
                    {
                        // The first time an entry takes over another, its own entry-level material
                        // and material class are moved onto its elements and cleared, and its
                        // design mode shows "none". Both are empty afterwards, so later merges
                        // skip this step.
                        if (!string.IsNullOrEmpty(mlRestoration.Material) || !string.IsNullOrEmpty(mlRestoration.MaterialClass))
                        {
                            // The lambda changes each element in place and returns it, so ToList
                            // yields a new list holding the same element objects.
                            mlRestoration.RestorationElementList = mlRestoration.RestorationElementList.Select(x =>
                            {
                                x.Material = mlRestoration.Material;
                                x.MaterialClass = mlRestoration.MaterialClass;
                                return x;
                            }).ToList();

                            mlRestoration.Material = string.Empty;
                            mlRestoration.MaterialClass = string.Empty;
                            mlRestoration.DesignMode = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.NONE);
                        }
                        // The elements being merged take their material and material class from vm
                        // before they are appended.
                        var restorationElementList = vm.RestorationElementList.Select(x =>
                        {
                            x.Material = vm.Material;
                            x.MaterialClass = vm.MaterialClass;
                            return x;
                        }).ToList();
                        mlRestoration.RestorationElementList.AddRange(restorationElementList);
                        // Walks backwards so that removing an element does not shift the ones
                        // still to be checked. Elements whose design mode is exactly "FullContour"
                        // are removed from the whole merged list, including the elements that were
                        // there before.
                        for (int i = mlRestoration.RestorationElementList.Count - 1; i >= 0; i--)
                        {
                            var restorationElementEntryViewModel = mlRestoration.RestorationElementList[i];
                            if (restorationElementEntryViewModel.RestorationElement.DesignMode == "FullContour")
                            {
                                mlRestoration.RestorationElementList.Remove(restorationElementEntryViewModel);
                            }
                        }
                    }
                    else
                    {
                        // The first restoration with these ToothNumbers becomes a visible entry.
                        OrderRestorations.Add(vm);
                    }
                }
                foreach (var restoration in OrderRestorations)
                {
                    // Elements are sorted by design mode text in descending order, so a mode
                    // starting with "t", such as toplayer, comes before one starting with "b",
                    // such as bottomlayer.
                    restoration.RestorationElementList = restoration.RestorationElementList.OrderByDescending(x => x.RestorationElement.DesignMode).ToList();
                }
            }

            // The first entry in SortOrder is selected; its teeth are highlighted on the chart
            // only when the chart is shown.
            if (OrderRestorations.Count != 0)
            {
                IRestorationEntryViewModel selectedRestorationEntryViewModel = OrderRestorations.First();
                selectedRestorationEntryViewModel.IsSelected = true;
                if (isShowingSingleUnit)
                {
                    selectRestorationInOdontogram(selectedRestorationEntryViewModel);
                }
            }
        }


        // callback for the actions in mRestorationEntryViewModel
        protected void selectedRestorationElementChanged(
            IRestorationElementEntryViewModel restorationElementEntryViewModel)
        {
            // Called by an entry view model when its element selection changes. It skips the
            // same-tooth check used for chart clicks, so a choice made in the list always redraws
            // the chart.
            setSelectedRestorationElement(restorationElementEntryViewModel);
        }
        /// <summary>
        /// Created on first access and reused afterwards; its parameter is handled by selectTooth.
        /// </summary>
        public ICommand SelectToothCommand { get { return selectToothCommand ?? (selectToothCommand = new RelayCommand(this.selectTooth)); } }
        /// <summary>
        /// Set once in the constructor from the runtime data.
        /// </summary>
        public PortalClientType PortalClientType
        {
            get { return portalClientType; }
            private set
            {
                portalClientType = value;
            }
        }

        /// <summary>
        /// Wrapper over the dependency property. Its setter replaces the list, while this class
        /// only clears and refills the existing one.
        /// </summary>
        public List<IRestorationEntryViewModel> OrderRestorations
        {
            get { return (List<IRestorationEntryViewModel>)GetValue(OrderRestorationsProperty); }
            set { SetValue(OrderRestorationsProperty, value); }
        }
        /// <summary>
        /// Callback from an entry view model whose selection state changed. Every other entry is
        /// deselected and collapsed and loses its element selection, and then this entry's teeth
        /// are highlighted.
        /// </summary>
        protected void selectionStateChanged(IRestorationEntryViewModel restorationEntryViewModel)
        {
            OrderRestorations.Where(vm => !vm.Equals(restorationEntryViewModel)).ToList().ForEach(vm =>
            {
                vm.IsSelected = false;
                vm.IsExpanded = false;
                vm.SelectedRestorationElement = null;
                foreach (var re in vm.RestorationElementList)
                {
                    re.IsSelected = false;
                }
            });

            // An entry with more than one element toggles its expansion on each call, unless the
            // control style is mos.
            if (restorationEntryViewModel.RestorationElementList.Count > 1
                && LanreLixThemeSettings.CurrentControlStyle != EControlStyle.mos)
            {
                restorationEntryViewModel.IsExpanded = !restorationEntryViewModel.IsExpanded;
            }

            selectRestorationInOdontogram(restorationEntryViewModel);
        }

        /// <summary>
        /// Highlights an entry's restoration on the chart, or redraws the chart with nothing
        /// selected when given null.
        /// </summary>
        protected void selectRestorationInOdontogram(IRestorationEntryViewModel restorationEntryViewModel)
        {
            if (restorationEntryViewModel != null)
            {
                // The entry is matched to the order's restoration by Uid.
                Restoration restoration = currentOrder.Restorations.Find(r => r.Uid.Equals(restorationEntryViewModel.Uid));
                // Selecting a whole restoration clears the entry's element choice.
                restorationEntryViewModel.SelectedRestorationElement = null;

                // A first element on tooth -1 means there is no tooth to show, so the chart is
                // left unchanged. A restoration with no elements passes this test and only gets a
                // redraw.
                if (restoration.RestorationElements.FirstOrDefault()?.ToothNumber != -1)
                {
                    setSelectedRestoration(restoration);
                }
            }
            else
            {
                // Null clears any highlight but leaves the order's teeth enabled and Inactive.
                resetOdontogramm();
            }
        }
    }
}
