/*
 * Attaches feature hint popups to WPF elements through attached properties and keeps one hint
 * object per id in a shared singleton. Setting HintId on an element looks the hint up or builds
 * it. Building raises CreateFeatureHint so handlers can fill the hint or swap its id, then loads
 * header, text and image from keys derived from the id. The element's other attached values are
 * then copied onto the hint and the hint is activated. Later changes to those attached properties
 * are pushed to the stored hint, and when a hint raises Close it is unregistered, so the next
 * HintId assignment builds it afresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using FenraNo.CustomControls;

namespace FenraNo.Manager
{
    public class LanreLixFeatureHintManager
    {
        #region Fields

        /// <summary>
        /// Id of the hint most recently activated or brought forward. BringHintToFront compares
        /// against it so it can skip a hint that is already on top.
        /// </summary>
        private string _topmostId;

        /// <summary>
        /// Hints keyed by id, and a value here can be null. An id whose hint ended up with null
        /// header and null text is stored with null, so later lookups return null without
        /// rebuilding, and the LINQ queries below skip such entries.
        /// </summary>
        private Dictionary<string, LanreLixFeatureHint> _hints = new Dictionary<string, LanreLixFeatureHint>();

        #endregion // Fields
        #region Properties

        private static LanreLixFeatureHintManager _instance;

        /// <summary>
        /// Created on first access and never replaced. The static property callbacks all reach the
        /// shared hint table through it.
        /// </summary>
        public static LanreLixFeatureHintManager Instance => _instance ?? (_instance = new LanreLixFeatureHintManager());

        #endregion // Properties
        #region AttachedProperties

        /// <summary>
        /// Setting this on an element is what creates, places and activates a hint. Its callback
        /// reads all the other attached values at that moment, so values set before it are picked
        /// up there and values set after it go through their own callbacks.
        /// </summary>
        public static readonly DependencyProperty HintIdProperty = DependencyProperty.RegisterAttached(
            "HintId",
            typeof(string),
            typeof(LanreLixFeatureHintManager),
            new FrameworkPropertyMetadata(string.Empty, OnHintIdChanged));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static string GetHintId(DependencyObject obj)
        {
            return (string)obj.GetValue(HintIdProperty);
        }

        public static void SetHintId(DependencyObject obj, string value)
        {
            obj.SetValue(HintIdProperty, value);
        }

        private static void OnHintIdChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The default value is string.Empty; a null id, from a cleared binding, is skipped.
            // An empty id still goes through the lookup and the creation path.
            var id   = e.NewValue as string;
            var item = sender as FrameworkElement;

            if (item != null && id != null)
            {
                // Creation is allowed here. A null result means either that the stored entry for
                // this id is null, or that a CreateFeatureHint handler renamed the hint; in the
                // rename case the new id was already written back to this element and that nested
                // change has run.
                var hint = Instance.GetHintFromId(id, item);
                if (hint == null)
                {
                    return;
                }

                // When several elements carry the same id they share one stored hint, so the
                // element assigned last becomes the anchor.
                hint.Popup.PlacementTarget = item;

                // GetValue returns the registered default when nothing is set, and the defaults
                // are never null, so each branch below always applies; NaN and 120 defaults
                // therefore overwrite the hint's own values.
                var direction = item.GetValue(ConnectorDirectionProperty);
                if (direction != null)
                {
                    hint.Popup.ConnectorDirection = (SiEConnectorDirection)direction;
                }

                var popupWidth = item.GetValue(PopupWidthProperty);
                if (popupWidth != null)
                {
                    hint.Width = (double)popupWidth;
                }

                var popupHeight = item.GetValue(PopupHeightProperty);
                if (popupHeight != null)
                {
                    hint.Height = (double)popupHeight;
                }

                var connectorOffset = item.GetValue(ConnectorOffsetProperty);
                if (connectorOffset != null)
                {
                    hint.Popup.ConnectorOffset = (double)connectorOffset;
                }

                var popupOffset = item.GetValue(PopupOffsetProperty);
                if (popupOffset != null)
                {
                    hint.Popup.PopupOffset = (double)popupOffset;
                }

                var horizontalOffset = item.GetValue(HorizontalOffsetProperty);
                if (horizontalOffset != null)
                {
                    hint.Popup.HorizontalOffset = (double)horizontalOffset;
                }

                var imageWidth = item.GetValue(ImageWidthProperty);
                if (imageWidth != null)
                {
                    hint.ImageWidth = (double)imageWidth;
                }

                var imageHeight = item.GetValue(ImageHeightProperty);
                if (imageHeight != null)
                {
                    hint.ImageHeight = (double)imageHeight;
                }

                var stylePattern = item.GetValue(StylePatternProperty);
                if (stylePattern != null)
                {
                    hint.StylePattern = (SiEFeatureHintStylePattern)stylePattern;
                }

                // Runs last, so OpenFeatureHint handlers see a hint that is already placed and
                // sized.
                Instance.SetActivationState(hint);
            }
        }

        /// <summary>
        /// Defaults to Left. Both OnConnectorDirectionChanged and OnHintIdChanged copy the value to
        /// the popup.
        /// </summary>
        public static readonly DependencyProperty ConnectorDirectionProperty = DependencyProperty.RegisterAttached(
            "ConnectorDirection",
            typeof(SiEConnectorDirection),
            typeof(LanreLixFeatureHintManager),
            new FrameworkPropertyMetadata(SiEConnectorDirection.Left, OnConnectorDirectionChanged));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static SiEConnectorDirection GetConnectorDirection(DependencyObject obj)
        {
            return (SiEConnectorDirection)obj.GetValue(ConnectorDirectionProperty);
        }

        public static void SetConnectorDirection(DependencyObject obj, SiEConnectorDirection value)
        {
            obj.SetValue(ConnectorDirectionProperty, value);
        }

        /// <summary>
        /// All change callbacks below work like this one. Each reads the element's HintId, which is
        /// the empty default if none was set, and gets the hint with creation allowed. A change on
        /// an element whose hint was closed therefore builds and stores a new hint but neither
        /// places nor activates it.
        /// </summary>
        private static void OnConnectorDirectionChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as DependencyObject;
            if (item != null)
            {
                var id = item.GetValue(HintIdProperty) as string;
                if (id != null)
                {
                    var hint = Instance.GetHintFromId(id, item);
                    if (hint != null)
                    {
                        hint.Popup.ConnectorDirection = (SiEConnectorDirection)e.NewValue;
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to NaN, and OnHintIdChanged copies that value as is onto hint.Width.
        /// </summary>
        public static readonly DependencyProperty PopupWidthProperty = DependencyProperty.RegisterAttached(
            "PopupWidth",
            typeof(double),
            typeof(LanreLixFeatureHintManager),
            new FrameworkPropertyMetadata(double.NaN, OnPopupWidthChanged));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetPopupWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(PopupWidthProperty);
        }

        public static void SetPopupWidth(DependencyObject obj, double value)
        {
            obj.SetValue(PopupWidthProperty, value);
        }

        /// <summary>
        /// Same lookup as OnConnectorDirectionChanged, but it writes to the hint itself rather than
        /// to its popup.
        /// </summary>
        private static void OnPopupWidthChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as DependencyObject;
            if (item != null)
            {
                var id = item.GetValue(HintIdProperty) as string;
                if (id != null)
                {
                    var hint = Instance.GetHintFromId(id, item);
                    if (hint != null)
                    {
                        hint.Width = (double)e.NewValue;
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to NaN and is copied onto hint.Height the same way PopupWidth is copied onto
        /// hint.Width.
        /// </summary>
        public static readonly DependencyProperty PopupHeightProperty = DependencyProperty.RegisterAttached(
            "PopupHeight",
            typeof(double),
            typeof(LanreLixFeatureHintManager),
            new FrameworkPropertyMetadata(double.NaN, OnPopupHeightChanged));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetPopupHeight(DependencyObject obj)
        {
            return (double)obj.GetValue(PopupHeightProperty);
        }

        public static void SetPopupHeight(DependencyObject obj, double value)
        {
            obj.SetValue(PopupHeightProperty, value);
        }

        private static void OnPopupHeightChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as DependencyObject;
            if (item != null)
            {
                var id = item.GetValue(HintIdProperty) as string;
                if (id != null)
                {
                    var hint = Instance.GetHintFromId(id, item);
                    if (hint != null)
                    {
                        hint.Height = (double)e.NewValue;
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to zero. ConnectorOffset and PopupOffset are forwarded to the popup unchanged,
        /// and the popup decides how they move it.
        /// </summary>
        public static readonly DependencyProperty ConnectorOffsetProperty = DependencyProperty.RegisterAttached(
             "ConnectorOffset",
             typeof(double),
             typeof(LanreLixFeatureHintManager),
             new FrameworkPropertyMetadata(.0, OnConnectorOffsetChanged));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetConnectorOffset(DependencyObject obj)
        {
            return (double)obj.GetValue(ConnectorOffsetProperty);
        }

        public static void SetConnectorOffset(DependencyObject obj, double value)
        {
            obj.SetValue(ConnectorOffsetProperty, value);
        }

        private static void OnConnectorOffsetChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as DependencyObject;
            if (item != null)
            {
                var id = item.GetValue(HintIdProperty) as string;
                if (id != null)
                {
                    var hint = Instance.GetHintFromId(id, item);
                    if (hint != null)
                    {
                        hint.Popup.ConnectorOffset = (double)e.NewValue;
                    }
                }
            }
        }

        public static readonly DependencyProperty PopupOffsetProperty = DependencyProperty.RegisterAttached(
             "PopupOffset",
             typeof(double),
             typeof(LanreLixFeatureHintManager),
             new FrameworkPropertyMetadata(.0, OnPopupOffsetChanged));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetPopupOffset(DependencyObject obj)
        {
            return (double)obj.GetValue(PopupOffsetProperty);
        }

        public static void SetPopupOffset(DependencyObject obj, double value)
        {
            obj.SetValue(PopupOffsetProperty, value);
        }

        private static void OnPopupOffsetChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as DependencyObject;
            if (item != null)
            {
                var id = item.GetValue(HintIdProperty) as string;
                if (id != null)
                {
                    var hint = Instance.GetHintFromId(id, item);
                    if (hint != null)
                    {
                        hint.Popup.PopupOffset = (double)e.NewValue;
                    }
                }
            }
        }

        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.RegisterAttached(
            "HorizontalOffset",
            typeof(double),
            typeof(LanreLixFeatureHintManager),
            new FrameworkPropertyMetadata(.0, OnHorizontalOffsetChanged));

        /// <summary>
        /// Unlike the other properties, this one is shown in the designer for child elements.
        /// </summary>
        [AttachedPropertyBrowsableForChildren]
        public static double GetHorizontalOffset(DependencyObject obj)
        {
            return (double)obj.GetValue(HorizontalOffsetProperty);
        }

        public static void SetHorizontalOffset(DependencyObject obj, double value)
        {
            obj.SetValue(HorizontalOffsetProperty, value);
        }

        /// <summary>
        /// Forwards the value to the popup's HorizontalOffset, which defaults to zero.
        /// </summary>
        private static void OnHorizontalOffsetChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as DependencyObject;
            if (item != null)
            {
                var id = item.GetValue(HintIdProperty) as string;
                if (id != null)
                {
                    var hint = Instance.GetHintFromId(id, item);
                    if (hint != null)
                    {
                        hint.Popup.HorizontalOffset = (double)e.NewValue;
                    }
                }
            }
        }

        /// <summary>
        /// ImageWidth and ImageHeight both default to 120, so a hint gets a 120 by 120 image size
        /// unless the element sets its own.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.RegisterAttached(
            "ImageWidth",
            typeof(double),
            typeof(LanreLixFeatureHintManager),
            new FrameworkPropertyMetadata(120.0, OnImageWidthChanged));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetImageWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(ImageWidthProperty);
        }

        public static void SetImageWidth(DependencyObject obj, double value)
        {
            obj.SetValue(ImageWidthProperty, value);
        }

        private static void OnImageWidthChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as DependencyObject;
            if (item != null)
            {
                var id = item.GetValue(HintIdProperty) as string;
                if (id != null)
                {
                    var hint = Instance.GetHintFromId(id, item);
                    if (hint != null)
                    {
                        hint.ImageWidth = (double)e.NewValue;
                    }
                }
            }
        }

        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.RegisterAttached(
            "ImageHeight",
            typeof(double),
            typeof(LanreLixFeatureHintManager),
            new FrameworkPropertyMetadata(120.0, OnImageHeightChanged));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static double GetImageHeight(DependencyObject obj)
        {
            return (double)obj.GetValue(ImageHeightProperty);
        }

        public static void SetImageHeight(DependencyObject obj, double value)
        {
            obj.SetValue(ImageHeightProperty, value);
        }

        private static void OnImageHeightChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as DependencyObject;
            if (item != null)
            {
                var id = item.GetValue(HintIdProperty) as string;
                if (id != null)
                {
                    var hint = Instance.GetHintFromId(id, item);
                    if (hint != null)
                    {
                        hint.ImageHeight = (double)e.NewValue;
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to Default. OnStylePatternChanged pushes later changes to the stored hint.
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty = DependencyProperty.RegisterAttached(
            "StylePattern",
            typeof(SiEFeatureHintStylePattern),
            typeof(LanreLixFeatureHintManager),
            new FrameworkPropertyMetadata(SiEFeatureHintStylePattern.Default, OnStylePatternChanged));

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static SiEFeatureHintStylePattern GetStylePattern(DependencyObject obj)
        {
            return (SiEFeatureHintStylePattern)obj.GetValue(StylePatternProperty);
        }

        public static void SetStylePattern(DependencyObject obj, SiEFeatureHintStylePattern value)
        {
            obj.SetValue(StylePatternProperty, value);
        }

        private static void OnStylePatternChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as DependencyObject;
            if (item != null)
            {
                var id = item.GetValue(HintIdProperty) as string;
                if (id != null)
                {
                    var hint = Instance.GetHintFromId(id, item);
                    if (hint != null)
                    {
                        hint.StylePattern = (SiEFeatureHintStylePattern)e.NewValue;
                    }
                }
            }
        }

        #endregion // AttachedProperties
        #region Constructor

        /// <summary>
        /// Private, so Instance is the only way to reach the manager and every element shares one
        /// hint table.
        /// </summary>
        private LanreLixFeatureHintManager()
        { }

        #endregion // Constructor
        #region Methods

        /// <summary>
        /// Only closes a hint that is already stored: creation is disabled, so an unknown id does
        /// nothing. The id must not be null, because Dictionary.ContainsKey rejects null keys.
        /// </summary>
        public void CloseHint(string id)
        {
            var hint = GetHintFromId(id, null, false);
            if (hint != null)
            {
                hint.CloseHint();
            }
        }

        public void CloseAllVisibleHints()
        {
            // ToList takes a snapshot first. Closing a hint can reach Hint_OnClose, which removes
            // it from _hints, and a Dictionary cannot change while it is being enumerated.
            foreach (var hint in _hints.Values.Where(h => h != null && h.IsVisible).ToList())
            {
                hint.CloseHint();
            }
        }

        /// <summary>
        /// Does nothing if the hint is already topmost. Otherwise, when its popup intersects the
        /// popup of any other stored non-null hint, it resets its own popup's visibility. In every
        /// remaining case it records the hint as topmost. The hint must not be null.
        /// </summary>
        public void BringHintToFront(LanreLixFeatureHint hint)
        {
            if (hint.ID == _topmostId)
            {
                return;
            }

            if (_hints.Values.Any(h => h != null && h != hint && h.Popup.IntersectsWith(hint.Popup)))
            {
                hint.Popup.ResetPopupVisibility();
            }

            _topmostId = hint.ID;
        }

        /// <summary>
        /// Returns the stored hint for id, or builds one when none is stored and creation is
        /// allowed. If a CreateFeatureHint handler changed hint.ID, nothing is stored and null is
        /// returned. Otherwise texts and image are loaded and the result is stored, even when that
        /// result is null.
        /// </summary>
        private LanreLixFeatureHint GetHintFromId(string id, DependencyObject owner, bool createIfNotOpen = true)
        {
            LanreLixFeatureHint hint = null;

            if (!_hints.ContainsKey(id))
            {
                // Create new LanreLixFeatureHint in CreateFeatureHint event and add to dictionary
                if (createIfNotOpen)
                {
                    hint    = new LanreLixFeatureHint();
                    hint.ID = id;

                    // Handlers receive the new hint as sender and may fill it in or assign a
                    // different ID.
                    CreateFeatureHint?.Invoke(hint, new EventArgs());

                    if (hint.ID != id)
                    {
                        id = hint.ID;

                        if (owner != null)
                        {
                            // SetCurrentValue keeps any binding on HintId intact. It also fires
                            // OnHintIdChanged for the new id synchronously, which looks that id up
                            // and activates it; this call then returns null.
                            owner.SetCurrentValue(HintIdProperty, id);
                        }

                        hint = null;
                    }
                    else
                    {
                        // Everything before the first _ePROD_ marker is the parent id, used as a
                        // fallback key. Example: id Export_ePROD_3 gives parentId Export, so the
                        // header is looked up as IDS_Hint_Export_ePROD_3_Header and, if that
                        // yields null, as IDS_Hint_Export_Header. An id without the marker is its
                        // own parent.
                        var markerIndex = id.IndexOf("_ePROD_");
                        var parentId    = markerIndex >= 0 ? id.Substring(0, markerIndex) : id;

                        hint.Header = LanreLixLanguageManager.TranslateString($"IDS_Hint_{id}_Header")
                                   ?? LanreLixLanguageManager.TranslateString($"IDS_Hint_{parentId}_Header");
                        hint.Text   = LanreLixLanguageManager.TranslateString($"IDS_Hint_{id}_Text")
                                   ?? LanreLixLanguageManager.TranslateString($"IDS_Hint_{parentId}_Text");

                        // A hint whose header and text are both null is replaced by null, and that
                        // null is still added below under its id.
                        if (hint.Header == null && hint.Text == null)
                        {
                            hint = null;
                        }
                        else
                        {
                            // Images follow the same id-then-parent order, looked up in
                            // application resources. A resource that is not an ImageBrush counts
                            // as missing.
                            hint.Image = (Application.Current.TryFindResource($"IDI_Hint_{id}") as ImageBrush)
                                      ?? (Application.Current.TryFindResource($"IDI_Hint_{parentId}") as ImageBrush);

                            // Subscribed only for hints that are kept, so that Hint_OnClose can
                            // later unregister them.
                            hint.Close += Hint_OnClose;
                        }

                        // Add would throw on an existing key, but this branch only runs after
                        // ContainsKey returned false.
                        _hints.Add(id, hint);
                    }
                }
            }
            else
            {
                // Returns the stored value, which may be null; no new build is attempted.
                hint = _hints[id];
            }

            return hint;
        }

        /// <summary>
        /// With any OpenFeatureHint subscriber, activation is left to the handlers and IsActive is
        /// not touched here. Without one, the popup is activated at once. Either way, the hint
        /// becomes topmost only if its popup ended up active.
        /// </summary>
        private void SetActivationState(LanreLixFeatureHint hint)
        {
            // A handler for OpenFeatureHint exists
            if (OpenFeatureHint != null)
            {
                OpenFeatureHint?.Invoke(hint, new EventArgs());
            }
            // Otherwise show it immediately
            else
            {
                hint.Popup.IsActive = true;
            }

            if (hint.Popup.IsActive)
            {
                _topmostId = hint.ID;
            }
        }

        /// <summary>
        /// Runs when a stored hint raises Close. CloseFeatureHint is raised first, while the hint
        /// is still registered and placed. The handler then detaches, clears the popup's target and
        /// removes the id, so the next HintId assignment builds a fresh hint.
        /// </summary>
        private void Hint_OnClose(object sender, EventArgs e)
        {
            var hint = sender as LanreLixFeatureHint;
            if (hint != null)
            {
                CloseFeatureHint?.Invoke(hint, new EventArgs());

                hint.Close                -= Hint_OnClose;
                hint.Popup.PlacementTarget = null;

                _hints.Remove(hint.ID);
            }
        }

        #endregion // Methods
        #region Events

        /// <summary>
        /// The sender is the hint about to open, and handlers decide whether to set its popup
        /// active.
        /// </summary>
        public event EventHandler OpenFeatureHint;

        public event EventHandler CloseFeatureHint;

        /// <summary>
        /// Raised only when a hint is being built, before its texts are loaded.
        /// </summary>
        public event EventHandler CreateFeatureHint;

        #endregion // Events
    }
}
