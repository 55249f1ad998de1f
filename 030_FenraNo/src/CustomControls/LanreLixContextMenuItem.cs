/*
 * Menu item for nested context menus that tracks whether anything below it is checked or selected,
 * and computes a placement rectangle for its sub-menu popup. Checking an item pushes a true flag
 * to its parent, and each context-menu parent passes it one level further up. When the item list
 * changes, the flag is recomputed from the items, descending into nested entries that are still
 * flagged. After each arrange pass, PopupPlacementRect is rebuilt from the arranged size and
 * PopupMargin.
 */
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using FenraNo.Base;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Stellt ein Kontextmenü als MenuItem dar. Dieses kann auch verschachtelt werden.
    /// </summary>
    public class LanreLixContextMenuItem : MenuItem
    {
        #region DependencyProperty

        /// <summary>
        /// Set here only through SetCurrentValue: by child items, by the upward propagation and by
        /// RefreshSubItemSelection.
        /// </summary>
        public static readonly DependencyProperty IsAnySubItemCheckedProperty =
            DependencyProperty.Register(nameof(IsAnySubItemChecked), typeof(bool), typeof(LanreLixContextMenuItem),
                new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty PopupMarginProperty =
            DependencyProperty.Register(nameof(PopupMargin), typeof(Thickness), typeof(LanreLixContextMenuItem),
                new FrameworkPropertyMetadata(new Thickness(0.0)));

        public static readonly DependencyProperty PopupPlacementRectProperty =
            DependencyProperty.Register(nameof(PopupPlacementRect), typeof(Rect), typeof(LanreLixContextMenuItem),
                new FrameworkPropertyMetadata(Rect.Empty));

        public static readonly DependencyProperty IsSeparatorVisibleProperty =
            DependencyProperty.Register(nameof(IsSeparatorVisible), typeof(bool), typeof(LanreLixContextMenuItem),
                new FrameworkPropertyMetadata(false));

        #endregion DependencyProperty

        #region Public Properties

        /// <summary>
        /// Gibt an, ob eins der Unterelemente ausgewählt ist.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob eins der Unterelemente ausgewählt ist")]
        public bool IsAnySubItemChecked
        {
            get { return (bool)GetValue(IsAnySubItemCheckedProperty); }
            set { SetValue(IsAnySubItemCheckedProperty, value); }
        }
        
        /// <summary>
        /// Dieser Rand beeinflusst die Platzierung des Popups für das Untermenü, sofern vorhanden.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Dieser Rand beeinflusst die Platzierung des Popups für das Untermenü, sofern vorhanden.")]
        public Thickness PopupMargin
        {
            get { return (Thickness)GetValue(PopupMarginProperty); }
            set { SetValue(PopupMarginProperty, value); }
        }

        /// <summary>
        /// Rect, an dessen Rand das Popup für das Untermenü
        /// unter Berücksichtigung von PopupMargin platziert wird.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Rect, an dessen Rand das Popup für das Untermenü unter Berücksichtigung von PopupMargin platziert wird.")]
        public Rect PopupPlacementRect
        {
            get { return (Rect)GetValue(PopupPlacementRectProperty); }
            private set { SetValue(PopupPlacementRectProperty, value); }
        }

        /// <summary>
        /// Gibt zurück ob das Top-Separator angezeigt werden soll.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück ob das Top-Separator angezeigt werden soll.")]
        public bool IsSeparatorVisible
        {
            get { return (bool)GetValue(IsSeparatorVisibleProperty); }
            set { SetValue(IsSeparatorVisibleProperty, value); }
        }
        #endregion Public Properties

        #region Constructors

        static LanreLixContextMenuItem()
        {
          DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixContextMenuItem), new FrameworkPropertyMetadata(typeof(LanreLixContextMenuItem)));
        }

        #endregion Constructors

        #region Protected Functions
        
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var size = base.ArrangeOverride(arrangeBounds);

            // Example: an arranged size of 200×40 with PopupMargin (4, 2, 6, 3) gives a rect at
            // (4, 2) sized 194×37. It is recomputed on every arrange, so it follows size changes.
            SetCurrentValue(PopupPlacementRectProperty, new Rect(
                PopupMargin.Left, PopupMargin.Top, 
                size.Width - PopupMargin.Right, size.Height - PopupMargin.Bottom));
            return size;
        }
        
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Child items that are not already context-menu items get this type as container, so
            // every nesting level has the same template, flag logic and popup placement.
            return new LanreLixContextMenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that already are LanreLixContextMenuItem are used directly instead of being
            // wrapped.
            return item is LanreLixContextMenuItem;
        }

      protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
      {
            base.OnPropertyChanged(e);

            // Only a change to true is pushed upward; unchecking leaves the parent's flag as is,
            // and that flag is recomputed only when the parent's items change.
            if (e.Property == IsCheckedProperty)
            {
                // Any MenuItem parent receives the flag, but only a LanreLixContextMenuItem parent
                // forwards it further, in the branch below.
                if (Parent != null && Parent is MenuItem && IsChecked)
                    (Parent as MenuItem).SetCurrentValue(IsAnySubItemCheckedProperty, IsChecked);
            }
            else if (e.Property == IsAnySubItemCheckedProperty)
            {
                // Propagation walks up through LanreLixContextMenuItem parents one level per property
                // change until it reaches a non-context-menu parent.
                if (Parent != null && Parent is LanreLixContextMenuItem && IsAnySubItemChecked)
                    (Parent as LanreLixContextMenuItem).SetCurrentValue(IsAnySubItemCheckedProperty, IsAnySubItemChecked);
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // Runs after every add, remove, move, replace or reset of the item list, so the flag
            // reflects the current items.
            RefreshSubItemSelection();
        }

        /// <summary>
        /// Sets the flag on the first item that is selected or checked, has a selected sub-item, or
        /// is a nested entry still flagged after its own refresh, then stops. If nothing matches,
        /// the flag is reset to false.
        /// </summary>
        private void RefreshSubItemSelection()
        {
            // With no items the loop is skipped and the flag ends false.
            if (HasItems)
            {
                foreach (var item in Items)
                {
                    if (item != null)
                    {
                        // Items are tested against the selectable interfaces as well as MenuItem,
                        // so data objects can mark a selection too.
                        if ((item is SiISelectable && (item as SiISelectable).IsSelected)
                            || (item is SiISelectableSubItems && (item as SiISelectableSubItems).IsAnySubItemSelected)
                            || (item is MenuItem && (item as MenuItem).IsChecked))
                        {
                            SetCurrentValue(IsAnySubItemCheckedProperty, true);
                            return;
                        }
                        else if (item is LanreLixContextMenuItem && (item as LanreLixContextMenuItem).IsAnySubItemChecked)
                        {
                            (item as LanreLixContextMenuItem).RefreshSubItemSelection();
                            // The child's flag is read again after its refresh, so a stale true
                            // from a child that no longer has a checked item does not set this
                            // one.
                            if ((item as LanreLixContextMenuItem).IsAnySubItemChecked)
                            {
                                SetCurrentValue(IsAnySubItemCheckedProperty, true);
                                return;
                            }
                        }
                    }
                }
            }
            // Reached when no item matched; clearing here does not notify the parent, because the
            // upward propagation only forwards true.
            SetCurrentValue(IsAnySubItemCheckedProperty, false);
        }
        #endregion Protected Functions
    }
}
