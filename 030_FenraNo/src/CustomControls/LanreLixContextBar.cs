/*
 * Hosts context-bar buttons keyed by arbitrary objects and splits them into four filtered views
 * over one dictionary's values. Back items go to the left, Next items to the right, everything
 * else is sorted in the center, and color-inverted items form a separate view. AddItem and
 * RemoveItem keep the dictionary and each item's highlight event subscriptions in step and then
 * refresh all views. When an item starts its click highlight, the bar shows the highlighted-item
 * panel; when the highlight ends, it waits briefly, hides the panel and refreshes again.
 * Server-status and battery properties are exposed for the template.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using FenraNo.Collections;

namespace FenraNo.CustomControls
{
    public class LanreLixContextBar : Control
    {
        #region Fields

        /// <summary>
        /// Single store behind every view; the caller-chosen keys let callers replace, look up or
        /// remove an item later.
        /// </summary>
        private readonly LanreLixObservableDictionary<object, LanreLixContextBarItem> _contextBarItems;
        /// <summary>
        /// Milliseconds between an item's HighlightDelayEnded and hiding the highlight panel.
        /// </summary>
        private const int _hideHighlightItemPanelDelay = 300;

        #endregion Fields

        #region Enumerations

        public enum SiEBatteryWarningLevel
        {
            Ignore,
            Info,
            NoWarning,
            Warning,
            Critical
        }

        #endregion Enumerations

        #region DependencyProperty

        public static readonly DependencyProperty ServerStatusProperty =
            DependencyProperty.Register(nameof(ServerStatus), typeof(SiEAddOn), typeof(LanreLixContextBar),
              new FrameworkPropertyMetadata(SiEAddOn.None));

        public static readonly DependencyProperty ServerStatusCommandProperty =
            DependencyProperty.Register(nameof(ServerStatusCommand), typeof(RoutedUICommand), typeof(LanreLixContextBar),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ServerStatusToolTipProperty =
            DependencyProperty.Register(nameof(ServerStatusToolTip), typeof(DependencyObject), typeof(LanreLixContextBar),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BatteryIconGeometryProperty =
                DependencyProperty.Register(nameof(BatteryIconGeometry), typeof(Geometry), typeof(LanreLixContextBar),
                    new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BatteryIconGeometryLayer2Property =
                DependencyProperty.Register(nameof(BatteryIconGeometryLayer2), typeof(Geometry), typeof(LanreLixContextBar),
                    new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Registered under the name BatteryStateText and backs that property, so bindings refer to
        /// BatteryStateText rather than to this field's name.
        /// </summary>
        public static readonly DependencyProperty IconLabelFrontTextProperty =
            DependencyProperty.Register(nameof(BatteryStateText), typeof(string), typeof(LanreLixContextBar));

        public static readonly DependencyProperty BatteryWarningLevelProperty =
            DependencyProperty.Register(nameof(BatteryWarningLevel), typeof(SiEBatteryWarningLevel), typeof(LanreLixContextBar),
                new FrameworkPropertyMetadata(SiEBatteryWarningLevel.Ignore));

        public static readonly DependencyProperty ShowHighlightedItemPanelProperty =
            DependencyProperty.Register(nameof(ShowHighlightedItemPanel), typeof(bool), typeof(LanreLixContextBar),
                new FrameworkPropertyMetadata(false));

        #endregion DependencyProperty

        #region Public Properties

        /// <summary>
        /// All four views are created once in the constructor and only refreshed afterwards; the
        /// private setters keep them fixed for the control's lifetime.
        /// </summary>
        public ICollectionView ContextBarItemsViewLeft { get; private set; }

        public ICollectionView ContextBarItemsViewCenter { get; private set; }

        public ICollectionView ContextBarItemsViewRight { get; private set; }

        /// <summary>
        /// A filtered view rather than a single item: it holds every item whose IsColorInverted is
        /// true.
        /// </summary>
        public ICollectionView ContextBarClickedItem { get; private set; }

        public SiEAddOn ServerStatus
        {
          get { return (SiEAddOn)GetValue(ServerStatusProperty); }
          set { SetValue(ServerStatusProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Command für den Click auf den ServerStatus-Button")]
        public RoutedUICommand ServerStatusCommand
        {
            get { return (RoutedUICommand)GetValue(ServerStatusCommandProperty); }
            set { SetValue(ServerStatusCommandProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("ToolTip für den ServerStatus-Button")]
        public DependencyObject ServerStatusToolTip
        {
            get { return (DependencyObject)GetValue(ServerStatusToolTipProperty); }
            set { SetValue(ServerStatusToolTipProperty, value); }
        }

        public Geometry BatteryIconGeometry
        {
          get { return GetValue(BatteryIconGeometryProperty) as Geometry; }
          set { SetValue(BatteryIconGeometryProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Die 2. Ebene eines Batterie-Icons, wird bei Anzeige einer zweiten Farbe verwendet.")]
        public Geometry BatteryIconGeometryLayer2
        {
            get { return (Geometry)GetValue(BatteryIconGeometryLayer2Property); }
            set { SetValue(BatteryIconGeometryLayer2Property, value); }
        }

        public string BatteryStateText
        {
          get { return GetValue(IconLabelFrontTextProperty) as string; }
          set { SetValue(IconLabelFrontTextProperty, value); }
        }
        
        public SiEBatteryWarningLevel BatteryWarningLevel
        {
          get { return (SiEBatteryWarningLevel)GetValue(BatteryWarningLevelProperty); }
          set { SetValue(BatteryWarningLevelProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Wenn true, Zeigt das Panel mit dem angeklickten Item")]
        public bool ShowHighlightedItemPanel
        {
            get { return (bool)GetValue(ShowHighlightedItemPanelProperty); }
            set { SetValue(ShowHighlightedItemPanelProperty, value); }
        }

        #endregion Public Properties

        #region Constructors

        static LanreLixContextBar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixContextBar), new FrameworkPropertyMetadata(typeof(LanreLixContextBar)));
        }

        public LanreLixContextBar()
        {
            _contextBarItems = new LanreLixObservableDictionary<object, LanreLixContextBarItem>();

            // GetDefaultView returns the shared default view of the Values collection, so this
            // sort and filter also apply to any binding made directly to that collection; the
            // other three views use their own CollectionViewSource and filter independently.
            ContextBarItemsViewCenter = CollectionViewSource.GetDefaultView(_contextBarItems.Values);
            // Sorting by ItemType follows the enum's declared order; for example Positive,
            // TrashCan and Copy items appear in that order no matter when they were added.
            ContextBarItemsViewCenter.SortDescriptions.Add(new SortDescription("ItemType", ListSortDirection.Ascending));
            // Excludes Back and Next, which go to the side views; NextWithLabel is a separate
            // value and stays in the center.
            ContextBarItemsViewCenter.Filter = item =>
            {
                LanreLixContextBarItem contextBarItem = item as LanreLixContextBarItem;

                if (contextBarItem != null && contextBarItem.ItemType != LanreLixContextBarItem.SiEContextBarItemType.Next
                                           && contextBarItem.ItemType != LanreLixContextBarItem.SiEContextBarItemType.Back)
                    return true;
                else
                    return false;
            };

            ContextBarItemsViewLeft = new CollectionViewSource() { Source = _contextBarItems.Values }.View;
            ContextBarItemsViewLeft.Filter = item =>
            {
                LanreLixContextBarItem contextBarItem = item as LanreLixContextBarItem;

                if (contextBarItem != null && contextBarItem.ItemType == LanreLixContextBarItem.SiEContextBarItemType.Back)
                    return true;
                else
                    return false;
            };

            ContextBarItemsViewRight = new CollectionViewSource() { Source = _contextBarItems.Values }.View;
            ContextBarItemsViewRight.Filter = item =>
            {
                LanreLixContextBarItem contextBarItem = item as LanreLixContextBarItem;

                if (contextBarItem != null && contextBarItem.ItemType == LanreLixContextBarItem.SiEContextBarItemType.Next)
                    return true;
                else
                    return false;
            };

            // The filter reads IsColorInverted, which the view does not watch, so membership
            // changes only when RefreshViews runs.
            ContextBarClickedItem = new CollectionViewSource() { Source = _contextBarItems.Values }.View;
            ContextBarClickedItem.Filter = item =>
            {
                LanreLixContextBarItem contextBarItem = item as LanreLixContextBarItem;

                if (contextBarItem != null && contextBarItem.IsColorInverted)
                    return true;
                else
                    return false;
            };

            // Makes the control its own data context, so its template and content can bind to the
            // view and status properties by name.
            DataContext = this;
        }

        #endregion Constructors

        #region Public Functions

        /// <summary>
        /// A null key or null item is ignored. A key already present has its entry removed first,
        /// so the new item takes that key's place instead of being added twice.
        /// </summary>
        public void AddItem(object key, LanreLixContextBarItem item)
        {
            if (key == null || item == null)
                return;
            
            if (_contextBarItems.ContainsKey(key))
            {
                _contextBarItems.Remove(key);
            }

            // The bar reacts to the item's click highlight through these two events; RemoveItem
            // detaches them again.
            item.HighlightDelayStarted += Item_HighlightDelayStarted;
            item.HighlightDelayEnded += Item_HighlightDelayEnded;

            _contextBarItems.Add(key, item);

            // Re-runs all four filters and the center sort so the new item lands in the right
            // view.
            RefreshViews();
        }

        private void Item_HighlightDelayStarted(object sender, EventArgs e)
        {
            // Raised synchronously from the item's OnClick right after it sets IsColorInverted, so
            // this refresh already finds the item in ContextBarClickedItem.
            SetCurrentValue(ShowHighlightedItemPanelProperty, true);
            RefreshViews();
        }
        
        /// <summary>
        /// Because this handler is async void, the item's OnClick continues as soon as it reaches
        /// the await; the panel is hidden 300 ms later, about 1300 ms after the click.
        /// </summary>
        private async void Item_HighlightDelayEnded(object sender, EventArgs e)
        {
            await Task.Delay(_hideHighlightItemPanelDelay);
            
            SetCurrentValue(ShowHighlightedItemPanelProperty, false);
            RefreshViews();
        }

     public void RemoveItem(object key)
     {
         // Unknown keys are ignored, so removing the same key twice does nothing.
         if (!_contextBarItems.ContainsKey(key))
             return;

         // The item is fetched before removal so its handlers can be detached; otherwise its
         // highlight events would still drive this bar's panel.
         LanreLixContextBarItem item = GetItem(key);
         item.HighlightDelayStarted -= Item_HighlightDelayStarted;
         item.HighlightDelayEnded -= Item_HighlightDelayEnded;

         _contextBarItems.Remove(key);

        RefreshViews();
     }

        public bool ContainsItem(object key)
        {
            if (_contextBarItems.ContainsKey(key))
                return true;
            else
                return false;
        }

        #endregion Public Functions

        #region Private Functions

        /// <summary>
        /// Refresh re-evaluates filters and sorting, which is how changes to ItemType or
        /// IsColorInverted on existing items reach the views.
        /// </summary>
        private void RefreshViews()
        {
            ContextBarItemsViewCenter.Refresh();
            ContextBarItemsViewLeft.Refresh();
            ContextBarItemsViewRight.Refresh();
            ContextBarClickedItem.Refresh();
        }
        
        public LanreLixContextBarItem GetItem(object key)
        {
            // Returns null for an unknown key instead of throwing.
            return _contextBarItems.ContainsKey(key) ? _contextBarItems[key] : null;
        }

        #endregion Private Functions
    }
}
