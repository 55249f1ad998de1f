/*
 * Button for the context bar that can run a timed highlight around its click. When
 * IsHighlightOnClick is set, a click first inverts the item's color and raises
 * HighlightDelayStarted. After one second it raises HighlightDelayEnded and only then performs the
 * normal button click; 300 ms later it restores the color. A hosting bar listens to the two events
 * to show and hide its highlight panel, and uses ItemType to decide where the item sits.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FenraNo.CustomControls
{
    public class LanreLixContextBarItem : Button
    {
        /// <summary>
        /// Milliseconds between the highlight start and the actual click; with highlighting on,
        /// Click and any Command fire only after this wait.
        /// </summary>
        private const int _highlightDelay = 1000;
        private const int _colorInvertAfterHighlightDelay = 300;

        #region DependencyProperty

        public static readonly DependencyProperty OnlyIconProperty =
            DependencyProperty.Register(nameof(OnlyIcon), typeof(bool), typeof(LanreLixContextBarItem),
               new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty ContentGeometryProperty =
            DependencyProperty.Register(nameof(ContentGeometry), typeof(Geometry), typeof(LanreLixContextBarItem));

        public static readonly DependencyProperty ItemTypeProperty =
            DependencyProperty.Register(nameof(ItemType), typeof(SiEContextBarItemType), typeof(LanreLixContextBarItem),
                new FrameworkPropertyMetadata(SiEContextBarItemType.Custom));

        public static readonly DependencyProperty IconTextProperty =
          DependencyProperty.Register(nameof(IconText), typeof(string), typeof(LanreLixContextBarItem),
          new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsColorInvertedProperty =
            DependencyProperty.Register(nameof(IsColorInverted), typeof(bool), typeof(LanreLixContextBarItem),
                new FrameworkPropertyMetadata(false));

        #endregion DependencyProperty

        public bool OnlyIcon
        {
            get { return (bool)GetValue(OnlyIconProperty); }
            set { SetValue(OnlyIconProperty, value); }
        }

        public Geometry ContentGeometry
        {
            get { return (Geometry)GetValue(ContentGeometryProperty); }
            set { SetValue(ContentGeometryProperty, value); }
        }

        public SiEContextBarItemType ItemType
        {
            get { return (SiEContextBarItemType)GetValue(ItemTypeProperty); }
            set { SetValue(ItemTypeProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Der Text nebem dem Icon")]
        public string IconText
        {
            get { return (string)GetValue(IconTextProperty); }
            set { SetValue(IconTextProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Wenn true, wird die Farbe invertiert.")]
        public bool IsColorInverted
        {
            get { return (bool)GetValue(IsColorInvertedProperty); }
            set { SetValue(IsColorInvertedProperty, value); }
        }

        /// <summary>
        /// Plain CLR property, so it cannot be bound; when false, OnClick goes straight to the base
        /// click with no delay or color change.
        /// </summary>
        public bool IsHighlightOnClick { get; set; }

        public event EventHandler HighlightDelayStarted;
        public event EventHandler HighlightDelayEnded;
        
        static LanreLixContextBarItem()
        {
          DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixContextBarItem), new FrameworkPropertyMetadata(typeof(LanreLixContextBarItem)));
        }

        /// <summary>
        /// As an async void override, the caller returns at the first await, so whoever triggered
        /// the click does not wait out the delays.
        /// </summary>
        protected override async void OnClick()
        {
            if (IsHighlightOnClick)
            {
                SetCurrentValue(IsColorInvertedProperty, true);
                onHighlightDelayStarted();
                // Example: a click at 0 ms inverts the color and raises the start event at 0; the
                // end event and base click follow at about 1000 ms, and the color returns at about
                // 1300 ms.
                await Task.Delay(_highlightDelay);
                onHighlightDelayEnded();
            }

            base.OnClick();
            
            if (IsHighlightOnClick)
            {
                await Task.Delay(_colorInvertAfterHighlightDelay);
                // SetCurrentValue switches the value back without replacing any binding or style
                // on IsColorInverted.
                SetCurrentValue(IsColorInvertedProperty, false);
            }
        }

        /// <summary>
        /// Public, so code outside a click can raise the highlight events as well.
        /// </summary>
        public void onHighlightDelayStarted()
        {
            HighlightDelayStarted?.Invoke(this, EventArgs.Empty);
        }

        public void onHighlightDelayEnded()
        {
            HighlightDelayEnded?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Declared order matters: the context bar sorts its center view by this enum, and Back and
        /// Next pick its left and right views.
        /// </summary>
        public enum SiEContextBarItemType
        {
            Back,
            Positive,
            Custom,
            TrashCan,
            Negative,
            Next,
            NextWithLabel,
            Copy,
            Move
        }
    }
}
