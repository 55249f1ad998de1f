using System.Windows;
using FenraNo.StepMenu;

namespace FenraNo
{
    /// <summary>
    /// Keys of all Theme-dependent resources in file "SiControlResourceDictionaryLanreLixDefault.xaml".
    /// This class is used to enable type-safe resources lookup, by giving entire control existence a typed-key.
    /// </summary>
    public static class LanreLixResourceKeys
    {
        #region StepMenu related
        /// <summary>
        /// The StepMenu keys use LanreLixStepMenu as their owner type, so the XAML must declare each key
        /// with that same type and the matching id string, or the lookup finds nothing.
        /// </summary>
        private static ComponentResourceKey _StepMenuNextContentButtonStyleResourceKey;
        /// <summary>
        /// Key identifying the NextContentButtonStyle
        /// </summary>
        public static ComponentResourceKey StepMenuNextContentButtonStyleResourceKey
        {
            // The key is created on first read and then reused, so every caller gets the same
            // instance. This check-then-set has no lock, so two threads reading the key for the
            // first time can each build one. The keys still match because ComponentResourceKey
            // compares by type and id.
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuNextContentButtonStyleResourceKey == null)
                {
                    _StepMenuNextContentButtonStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "NextContentButtonStyle");
                }
                return _StepMenuNextContentButtonStyleResourceKey;
            }
        }

        private static ComponentResourceKey _StepMenuNextButtonStyleResourceKey;
        /// <summary>
        /// Key identifying the NextButtonStyle
        /// </summary>
        public static ComponentResourceKey StepMenuNextButtonStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuNextButtonStyleResourceKey == null)
                {
                    _StepMenuNextButtonStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "NextButtonStyle");
                }
                return _StepMenuNextButtonStyleResourceKey;
            }
        }

        private static ComponentResourceKey _StepMenuBackButtonStyleResourceKey;
        /// <summary>
        /// Key identifying the BackButtonStyle
        /// </summary>
        public static ComponentResourceKey StepMenuBackButtonStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuBackButtonStyleResourceKey == null)
                {
                    _StepMenuBackButtonStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "BackButtonStyle");
                }
                return _StepMenuBackButtonStyleResourceKey;
            }
        }

        private static ComponentResourceKey _StepMenuBackContentButtonStyleResourceKey;
        /// <summary>
        /// Key identifying the BackContentButtonStyle
        /// </summary>
        public static ComponentResourceKey StepMenuBackContentButtonStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuBackContentButtonStyleResourceKey == null)
                {
                    _StepMenuBackContentButtonStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "BackContentButtonStyle");
                }
                return _StepMenuBackContentButtonStyleResourceKey;
            }
        }

        private static ComponentResourceKey _StepMenuControlButtonStyleResourceKey;
        /// <summary>
        /// Key identifying the ControlButtonStyle
        /// </summary>
        public static ComponentResourceKey StepMenuControlButtonStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuControlButtonStyleResourceKey == null)
                {
                    _StepMenuControlButtonStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "ControlButtonStyle");
                }
                return _StepMenuControlButtonStyleResourceKey;
            }
        }

        private static ComponentResourceKey _StepMenuProminentButtonStyleResourceKey;
        /// <summary>
        /// Key identifying the ProminentButtonStyle
        /// </summary>
        public static ComponentResourceKey StepMenuProminentButtonStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuProminentButtonStyleResourceKey == null)
                {
                    _StepMenuProminentButtonStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "ProminentButtonStyle");
                }
                return _StepMenuProminentButtonStyleResourceKey;
            }
        }

        private static ComponentResourceKey _StepMenuProgressBarStyleResourceKey;
        /// <summary>
        /// Key identifying the ProgressBarStyle
        /// </summary>
        public static ComponentResourceKey StepMenuProgressBarStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuProgressBarStyleResourceKey == null)
                {
                    // This key's id is "StepMenuProgressBarStyle", not "ProgressBarStyle", so it
                    // stays distinct from the general ProgressBarStyleResourceKey, which uses a
                    // different owner type.
                    _StepMenuProgressBarStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "StepMenuProgressBarStyle");
                }
                return _StepMenuProgressBarStyleResourceKey;
            }
        }

        private static ComponentResourceKey _StepMenuContentButtonStyleResourceKey;
        /// <summary>
        /// Key identifying the ContentButtonStyle
        /// </summary>
        public static ComponentResourceKey StepMenuContentButtonStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuContentButtonStyleResourceKey == null)
                {
                    _StepMenuContentButtonStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "ContentButtonStyle");
                }
                return _StepMenuContentButtonStyleResourceKey;
            }
        }

        private static ComponentResourceKey _StepMenuContentOkCancelFrameStyleResourceKey;
        /// <summary>
        /// The frame, content and template-selector keys below are internal, so only this assembly
        /// can look them up.
        /// </summary>
        internal static ComponentResourceKey StepMenuContentOkCancelFrameStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuContentOkCancelFrameStyleResourceKey == null)
                {
                    _StepMenuContentOkCancelFrameStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "ContentOkCancelFrameStyle");
                }
                return _StepMenuContentOkCancelFrameStyleResourceKey;
            }
        }

        private static ComponentResourceKey _StepMenuContentScanFrameStyleResourceKey;
        internal static ComponentResourceKey StepMenuContentScanFrameStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuContentScanFrameStyleResourceKey == null)
                {
                    _StepMenuContentScanFrameStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "ContentScanFrameStyle");
                }
                return _StepMenuContentScanFrameStyleResourceKey;
            }
        }

        private static ComponentResourceKey _StepMenuContentOkCancelStyleResourceKey;
        internal static ComponentResourceKey StepMenuContentOkCancelStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuContentOkCancelStyleResourceKey == null)
                {
                    _StepMenuContentOkCancelStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "ContentOkCancelStyle");
                }
                return _StepMenuContentOkCancelStyleResourceKey;
            }
        }

        private static ComponentResourceKey _ContentDynamicUpBottomStyleResourceKey;
        /// <summary>
        /// This key also uses LanreLixStepMenu as its owner, even though its name lacks the StepMenu
        /// prefix.
        /// </summary>
        internal static ComponentResourceKey ContentDynamicUpBottomStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_ContentDynamicUpBottomStyleResourceKey == null)
                {
                    _ContentDynamicUpBottomStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "ContentDynamicUpBottomStyle");
                }
                return _ContentDynamicUpBottomStyleResourceKey;
            }
        }


        private static ComponentResourceKey _StepMenuItemTemplateSelectorResourceKey;
        internal static ComponentResourceKey StepMenuItemTemplateSelectorResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StepMenuItemTemplateSelectorResourceKey == null)
                {
                    _StepMenuItemTemplateSelectorResourceKey =
                        new ComponentResourceKey(typeof(LanreLixStepMenu), "ItemTemplateSelector");
                }
                return _StepMenuItemTemplateSelectorResourceKey;
            }
        }

        #endregion
        #region SelectionListBubble related
        /// <summary>
        /// The SelectionListBubble and General keys use LanreLixResourceKeys itself as their owner type.
        /// Their XAML declarations must use that type too.
        /// </summary>
        private static ComponentResourceKey _SelectionListBubbleStyleResourceKey;
        /// <summary>
        /// Key identifying the SelectionListBubbleStyle
        /// </summary>
        public static ComponentResourceKey SelectionListBubbleStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_SelectionListBubbleStyleResourceKey == null)
                {
                    _SelectionListBubbleStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixResourceKeys), "SelectionListBubbleStyle");
                }
                return _SelectionListBubbleStyleResourceKey;
            }
        }

        private static ComponentResourceKey _SelectionListBubbleItemTemplateSelectorResourceKey;
        /// <summary>
        /// Key identifying the SelectionListBubbleItemTemplateSelector
        /// </summary>
        public static ComponentResourceKey SelectionListBubbleItemTemplateSelectorResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_SelectionListBubbleItemTemplateSelectorResourceKey == null)
                {
                    _SelectionListBubbleItemTemplateSelectorResourceKey =
                        new ComponentResourceKey(typeof(LanreLixResourceKeys), "SelectionListBubbleItemTemplateSelector");
                }
                return _SelectionListBubbleItemTemplateSelectorResourceKey;
            }
        }
        #endregion

        #region General
        private static ComponentResourceKey _SiRCancelImageResourceKey;
        /// <summary>
        /// SiR and SiLevelUp keys name image and icon resources rather than styles, so the object
        /// found under them is not a Style.
        /// </summary>
        public static ComponentResourceKey SiRCancelImageResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_SiRCancelImageResourceKey == null)
                {
                    _SiRCancelImageResourceKey =
                        new ComponentResourceKey(typeof(LanreLixResourceKeys), "SiRCancelImage");
                }
                return _SiRCancelImageResourceKey;
            }
        }

        private static ComponentResourceKey _SiROkImageResourceKey;
        public static ComponentResourceKey SiROkImageResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_SiROkImageResourceKey == null)
                {
                    _SiROkImageResourceKey =
                        new ComponentResourceKey(typeof(LanreLixResourceKeys), "SiROkImage");
                }
                return _SiROkImageResourceKey;
            }
        }

        private static ComponentResourceKey _SiRCancelIconResourceKey;
        public static ComponentResourceKey SiRCancelIconResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_SiRCancelIconResourceKey == null)
                {
                    _SiRCancelIconResourceKey =
                        new ComponentResourceKey(typeof(LanreLixResourceKeys), "SiRCancelIcon");
                }
                return _SiRCancelIconResourceKey;
            }
        }

        private static ComponentResourceKey _SiROkIconResourceKey;
        public static ComponentResourceKey SiROkIconResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_SiROkIconResourceKey == null)
                {
                    _SiROkIconResourceKey =
                        new ComponentResourceKey(typeof(LanreLixResourceKeys), "SiROkIcon");
                }
                return _SiROkIconResourceKey;
            }
        }

        private static ComponentResourceKey _SiLevelUpIconResourceKey;
        public static ComponentResourceKey SiLevelUpIconResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_SiLevelUpIconResourceKey == null)
                {
                    _SiLevelUpIconResourceKey =
                        new ComponentResourceKey(typeof(LanreLixResourceKeys), "SiLevelUpIcon");
                }
                return _SiLevelUpIconResourceKey;
            }
        }

        private static ComponentResourceKey _StandardButtonStyleResourceKey;
        /// <summary>
        /// Key identifying the ButtonStyleResourceKey
        /// </summary>
        public static ComponentResourceKey StandardButtonStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_StandardButtonStyleResourceKey == null)
                {
                    _StandardButtonStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixResourceKeys), "StandardButtonStyle");
                }
                return _StandardButtonStyleResourceKey;
            }
        }

        private static ComponentResourceKey _ProgressBarStyleResourceKey;
        /// <summary>
        /// Key identifying the ProgressBarStyle
        /// </summary>
        public static ComponentResourceKey ProgressBarStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_ProgressBarStyleResourceKey == null)
                {
                    _ProgressBarStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixResourceKeys), "ProgressBarStyle");
                }
                return _ProgressBarStyleResourceKey;
            }
        }

        private static ComponentResourceKey _ToolControlBackgroundResourceKey;
        /// <summary>
        /// This key names a background resource, not a style.
        /// </summary>
        public static ComponentResourceKey ToolControlBackgroundResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_ToolControlBackgroundResourceKey == null)
                {
                    _ToolControlBackgroundResourceKey =
                        new ComponentResourceKey(typeof(LanreLixResourceKeys), "ToolControlBackground");
                }
                return _ToolControlBackgroundResourceKey;
            }
        }
        #endregion

        #region Menu stuff
        /// <summary>
        /// The menu keys use LanreLixMenu as their owner type. The XAML declaration must match it.
        /// </summary>
        private static ComponentResourceKey _BagelStyleResourceKey;
        /// <summary>
        /// Key identifying the BagelStyle
        /// </summary>
        public static ComponentResourceKey BagelStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_BagelStyleResourceKey == null)
                {
                    _BagelStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixMenu), "BagelStyle");
                }
                return _BagelStyleResourceKey;
            }
        }

        private static ComponentResourceKey _BagelItemStyleResourceKey;
        /// <summary>
        /// Key identifying the BagelItemStyle
        /// </summary>
        public static ComponentResourceKey BagelItemStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_BagelItemStyleResourceKey == null)
                {
                    _BagelItemStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixMenu), "BagelItemStyle");
                }
                return _BagelItemStyleResourceKey;
            }
        }

        private static ComponentResourceKey _sidePanelBagelItemStyleResourceKey;
        /// <summary>
        /// Key identifying the SidePanelBagelItemStyle
        /// </summary>
        public static ComponentResourceKey SidePanelBagelItemStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_sidePanelBagelItemStyleResourceKey == null)
                {
                    _sidePanelBagelItemStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixMenu), "SidePanelBagelItemStyle");
                }
                return _sidePanelBagelItemStyleResourceKey;
            }
        }

        private static ComponentResourceKey _BagelSubItemStyleResourceKey;
        /// <summary>
        /// Key identifying the BagelSubItemStyle
        /// </summary>
        public static ComponentResourceKey BagelSubItemStyleResourceKey
        {
            get
            {
                //Do not create a new one if one exists already
                if (_BagelSubItemStyleResourceKey == null)
                {
                    _BagelSubItemStyleResourceKey =
                        new ComponentResourceKey(typeof(LanreLixMenu), "BagelSubItemStyle");
                }
                return _BagelSubItemStyleResourceKey;
            }
        }
        #endregion

    }
}
