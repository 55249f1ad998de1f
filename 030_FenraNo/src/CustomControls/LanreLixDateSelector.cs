/*
 * Splits a date text into three editable drop-down boxes and joins their texts back into that date
 * text. The order of the boxes follows the current culture's short date pattern. The constructor
 * builds day, month and year lists and assigns them to the boxes by pattern position. A change of
 * DateValue is parsed and written into the three ComboBoxN_Text properties. While typing,
 * PreviewTextInput rejects characters that no item could match, TextChanged and separator keys
 * move focus on, and LostFocus pads single digits and joins the texts into DateValue. The
 * text-changed handler is attached on Loaded, so it reaches only template parts already found by
 * OnApplyTemplate at that moment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using FenraNo.Manager;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// The template should provide three LanreLixComboBox elements under these part names. A
    /// missing or differently typed part stays null, and it then gets no handlers and no selection
    /// resets.
    /// </summary>
    [TemplatePart(Name = TemplatePartComboBox1, Type = typeof(LanreLixComboBox))]
    [TemplatePart(Name = TemplatePartComboBox2, Type = typeof(LanreLixComboBox))]
    [TemplatePart(Name = TemplatePartComboBox3, Type = typeof(LanreLixComboBox))]
    public class LanreLixDateSelector : Control
    {
        #region Private Constants


        //Control part names

        private const string TemplatePartComboBox1 = "PART_DateBox1";
        private const string TemplatePartComboBox2 = "PART_DateBox2";
        private const string TemplatePartComboBox3 = "PART_DateBox3";

        #endregion //Private Constants


        #region Private Members


        /// <summary>
        /// Keys treated as date separators while typing: pressing one jumps to the next box instead
        /// of entering a character. The list is shared by all instances and is filled in the static
        /// constructor.
        /// </summary>
        private static List<Key> _dateSeparators;
        /// <summary>
        /// Template part found in OnApplyTemplate. It stays null until a template is applied, or
        /// when the template lacks the part, so every use checks for null.
        /// </summary>
        private LanreLixComboBox _dateBox1;
        private LanreLixComboBox _dateBox2;
        private LanreLixComboBox _dateBox3;


        #endregion //Private Members


        #region Dependency Properties


        /// <summary>
        /// Identifies the DateValue dependency property
        /// </summary>
        public static readonly DependencyProperty DateValueProperty = 
            DependencyProperty.Register("DateValue", 
            typeof(string),
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(string.Empty, 
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (o,e) => {
                    LanreLixDateSelector dateSelector = (LanreLixDateSelector)o;
                    // Every change of DateValue, whether from a binding or from UpdateDateValue,
                    // is pushed back into the three box texts and the incomplete flag.
                    dateSelector.UpdateComboBoxes();
                }));

        /// <summary>
        /// Identifies the ComboBox1_Text dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox1_TextProperty = 
            DependencyProperty.Register("ComboBox1_Text", 
            typeof(string), 
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the ComboBox2_Text dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox2_TextProperty = 
            DependencyProperty.Register("ComboBox2_Text", 
            typeof(string), 
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the ComboBox3_Text dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox3_TextProperty = 
            DependencyProperty.Register("ComboBox3_Text", 
            typeof(string), 
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the ComboBox1_Items dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox1_ItemsProperty = 
            DependencyProperty.Register("ComboBox1_Items",
            typeof(ObservableCollection<LanreLixComboBoxItem>),
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the ComboBox2_Items dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox2_ItemsProperty = 
            DependencyProperty.Register("ComboBox2_Items", 
            typeof(ObservableCollection<LanreLixComboBoxItem>),
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the ComboBox3_Items dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox3_ItemsProperty = 
            DependencyProperty.Register("ComboBox3_Items",
            typeof(ObservableCollection<LanreLixComboBoxItem>),
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the ComboBox1_Watermark dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox1_WatermarkProperty = 
            DependencyProperty.Register("ComboBox1_Watermark", 
            typeof(string), 
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the ComboBox2_Watermark dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox2_WatermarkProperty = 
            DependencyProperty.Register("ComboBox2_Watermark", 
            typeof(string), 
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the ComboBox3_Watermark dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox3_WatermarkProperty = 
            DependencyProperty.Register("ComboBox3_Watermark",
            typeof(string),
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the ComboBox1_Length dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox1_LengthProperty = 
            DependencyProperty.Register("ComboBox1_Length", 
            typeof(int), 
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(0));

        /// <summary>
        /// Identifies the ComboBox2_Length dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox2_LengthProperty = 
            DependencyProperty.Register("ComboBox2_Length", 
            typeof(int),
            typeof(LanreLixDateSelector), 
            new FrameworkPropertyMetadata(0));

        /// <summary>
        /// Identifies the ComboBox3_Length dependency property
        /// </summary>
        public static readonly DependencyProperty ComboBox3_LengthProperty = 
            DependencyProperty.Register("ComboBox3_Length",
            typeof(int), 
            typeof(LanreLixDateSelector),
            new FrameworkPropertyMetadata(0));

        /// <summary>
        /// Identifies the <seealso cref="IsDateIncomplete"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsDateIncompleteProperty = DependencyProperty.Register("IsDateIncomplete", typeof(bool), typeof(LanreLixDateSelector), new FrameworkPropertyMetadata(true));


        #region DateValue


        /// <summary>
        /// Gets or sets the DateValue
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Der Datumswert. Wird automatisch mit den Werten der ComboBoxen aktualisiert.")]
        public string DateValue
        {
            // Binds two-way by default, so a date committed from the boxes flows back to the bound
            // source as the joined text.
            get { return (string)GetValue(DateValueProperty); }
            set { SetValue(DateValueProperty, value); }
        }


        #endregion //DateValue


        #region ComboBoxes


        #region ComboBox1


        #region Text


        /// <summary>
        /// Gets or sets the ComboBox1 Text
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Text für die erste LanreLixComboBox")]
        public string ComboBox1_Text
        {
            // Text of the first box in display order; which date part that is depends on the
            // culture pattern. Setting it does not update DateValue; that happens only when a box
            // loses focus.
            get { return (string)GetValue(ComboBox1_TextProperty); }
            set { SetValue(ComboBox1_TextProperty, value); }
        }


        #endregion //Text


        #region Items


        /// <summary>
        /// Gets or sets the ComboBox1 Items
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Collection für die erste LanreLixComboBox")]
        public ObservableCollection<LanreLixComboBoxItem> ComboBox1_Items
        {
            // Set in the constructor to the day, month or year list that matches the first pattern
            // part. It stays null if that part starts with none of d, M or y.
            get { return (ObservableCollection<LanreLixComboBoxItem>)GetValue(ComboBox1_ItemsProperty); }
            set { SetValue(ComboBox1_ItemsProperty, value); }
        }


        #endregion //Items


        #region Watermark


        /// <summary>
        /// Gets or sets the ComboBox1 Watermark
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Watermark der ersten ComboBox")]
        public string ComboBox1_Watermark
        {
            get { return (string)GetValue(ComboBox1_WatermarkProperty); }
            set { SetValue(ComboBox1_WatermarkProperty, value); }
        }


        #endregion //Watermark


        #region Length


        /// <summary>
        /// Gets or sets the maximum length for the ComboSelectorBox
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Maximale Länge der ersten ComboBox")]
        public int ComboBox1_Length
        {
            // The constructor sets 2 for day or month and 4 for year, or leaves 0 if the pattern
            // part matched none of them.
            get { return (int)GetValue(ComboBox1_LengthProperty); }
            set { SetValue(ComboBox1_LengthProperty, value); }
        }


        #endregion //Length


        #endregion //ComboBox1


        #region ComboBox2


        #region Text


        /// <summary>
        /// Gets or sets the ComboBox2 Text
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Text für die zweite LanreLixComboBox")]
        public string ComboBox2_Text
        {
            // Second box text in pattern order; it is written by UpdateComboBoxes and
            // ComboBoxes_AddPrecedingZero and read by UpdateDateValue.
            get { return (string)GetValue(ComboBox2_TextProperty); }
            set { SetValue(ComboBox2_TextProperty, value); }
        }


        #endregion //Text


        #region Items


        /// <summary>
        /// Gets or sets the ComboBox2 Items
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Collection für die zweite LanreLixComboBox")]
        public ObservableCollection<LanreLixComboBoxItem> ComboBox2_Items
        {
            get { return (ObservableCollection<LanreLixComboBoxItem>)GetValue(ComboBox2_ItemsProperty); }
            set { SetValue(ComboBox2_ItemsProperty, value); }
        }


        #endregion //Items


        #region Watermark


        /// <summary>
        /// Gets or sets the ComboBox2 Watermark
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Watermark der ersten ComboBox")]
        public string ComboBox2_Watermark
        {
            get { return (string)GetValue(ComboBox2_WatermarkProperty); }
            set { SetValue(ComboBox2_WatermarkProperty, value); }
        }


        #endregion //Watermark


        #region Length


        /// <summary>
        /// Gets or sets the maximum length for the ComboSelectorBox
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Maximale Länge der ersten ComboBox")]
        public int ComboBox2_Length
        {
            // Chosen by the second pattern part in the same way as the first box's length.
            get { return (int)GetValue(ComboBox2_LengthProperty); }
            set { SetValue(ComboBox2_LengthProperty, value); }
        }


        #endregion //Length


        #endregion //ComboBox2


        #region ComboBox3


        #region Text


        /// <summary>
        /// Gets or sets the ComboBox3 Text
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Text für die dritte LanreLixComboBox")]
        public string ComboBox3_Text
        {
            // Third box text in pattern order; like the others, changing it alone leaves DateValue
            // as it is.
            get { return (string)GetValue(ComboBox3_TextProperty); }
            set { SetValue(ComboBox3_TextProperty, value); }
        }


        #endregion //Text


        #region Items


        /// <summary>
        /// Gets or sets the ComboBox3 Items
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Collection für die dritte LanreLixComboBox")]
        public ObservableCollection<LanreLixComboBoxItem> ComboBox3_Items
        {
            get { return (ObservableCollection<LanreLixComboBoxItem>)GetValue(ComboBox3_ItemsProperty); }
            set { SetValue(ComboBox3_ItemsProperty, value); }
        }


        #endregion //Items


        #region Watermark


        /// <summary>
        /// Gets or sets the ComboBox3 Watermark
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Watermark der ersten ComboBox")]
        public string ComboBox3_Watermark
        {
            get { return (string)GetValue(ComboBox3_WatermarkProperty); }
            set { SetValue(ComboBox3_WatermarkProperty, value); }
        }


        #endregion //Watermark


        #region Length


        /// <summary>
        /// Gets or sets the maximum length for the ComboSelectorBox
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Maximale Länge der ersten ComboBox")]
        public int ComboBox3_Length
        {
            get { return (int)GetValue(ComboBox3_LengthProperty); }
            set { SetValue(ComboBox3_LengthProperty, value); }
        }


        #endregion //Length


        #endregion //ComboBox3


        #endregion //ComboBoxes


        #region IsDateIncomplete


        /// <summary>
        /// Gets or sets whether the selected date is incomplete
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob die Datumsangabe unvollständig ist")]
        public bool IsDateIncomplete
        {
            // Recomputed only in UpdateComboBoxes: it is true while any of the three texts is
            // empty, and it starts as true.
            get { return (bool)GetValue(IsDateIncompleteProperty); }
            set { SetValue(IsDateIncompleteProperty, value); }
        }


        #endregion //IsDateIncomplete


        #endregion //Dependency Properties


        #region Constructor


        /// <summary>
        /// Initializes the <see cref="LanreLixDateSelector"/> class.
        /// </summary>
        static LanreLixDateSelector()
        {
            // Covers the slash, dot, minus, comma and space keys on both the main keyboard and the
            // numeric keypad.
            _dateSeparators = new List<Key> { Key.Divide, Key.OemPeriod, Key.OemMinus, Key.Divide, Key.Subtract, Key.Decimal, Key.OemComma, Key.Space };

            // Makes WPF look up the default style keyed by this control type, which must supply
            // the three template parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixDateSelector), new FrameworkPropertyMetadata(typeof(LanreLixDateSelector)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanreLixDateSelector" /> class.
        /// </summary>
        public LanreLixDateSelector()
        {
            // The choice lists are created per instance, so each selector owns its own items.
            var day = new ObservableCollection<LanreLixComboBoxItem>();
            var month = new ObservableCollection<LanreLixComboBoxItem>();
            var year = new ObservableCollection<LanreLixComboBoxItem>();

            // Months 01 to 12, each padded to two digits to match the text written by
            // UpdateComboBoxes.
            for (int i = 1; i <= 12; i++)
            {
                var combo = new LanreLixComboBoxItem();
                combo.Content = i.ToString("00");
                month.Add(combo);
            }

            // Days 01 to 31 for every month; no check ties the day count to the chosen month.
            for (int i = 1; i <= 31; i++)
            {
                var combo = new LanreLixComboBoxItem();
                combo.Content = i.ToString("00");
                day.Add(combo);
            }

            // Years run newest first, from the current year Y down to Y-115, which gives 116
            // entries without padding.
            for (int i = DateTime.Today.Year; i >= (DateTime.Today.Year - 115); i--)
            {
                var combo = new LanreLixComboBoxItem();
                combo.Content = i.ToString();
                year.Add(combo);
            }

            // Splitting the culture short date pattern on its date separator gives the box order.
            // For the pattern dd.MM.yyyy with separator ".", the parts are dd, MM and yyyy, so box
            // 1 gets days, box 2 months and box 3 years. Parts 0 to 2 are read, so the split must
            // yield at least three parts.
            string[] dateSplit = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Split(new[] { CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator }, StringSplitOptions.None);

            // Watermark texts are taken from the language manager under these keys, with dd, MM
            // and yyyy passed along.
            string vDay = LanreLixLanguageManager.TranslateString("IDS_Date_Day", "dd");
            string vMonth = LanreLixLanguageManager.TranslateString("IDS_Date_Month", "MM");
            string vYear = LanreLixLanguageManager.TranslateString("IDS_Date_Year", "yyyy");
            // Only the first character of each part decides the role. A part starting with any
            // other character leaves that box without items, length or watermark.
            switch (dateSplit[0].ElementAt(0))
            {
                case 'M':
                    ComboBox1_Items = month;
                    ComboBox1_Length = 2;
                    ComboBox1_Watermark = vMonth;
                    break;
                case 'd':
                    ComboBox1_Items = day;
                    ComboBox1_Length = 2;
                    ComboBox1_Watermark = vDay;
                    break;
                case 'y':
                    ComboBox1_Items = year;
                    ComboBox1_Length = 4;
                    ComboBox1_Watermark = vYear;
                    break;
            }

            // Same choice for the second pattern part and the second box.
            switch (dateSplit[1].ElementAt(0))
            {
                case 'M':
                    ComboBox2_Items = month;
                    ComboBox2_Length = 2;
                    ComboBox2_Watermark = vMonth;
                    break;
                case 'd':
                    ComboBox2_Items = day;
                    ComboBox2_Length = 2;
                    ComboBox2_Watermark = vDay;
                    break;
                case 'y':
                    ComboBox2_Items = year;
                    ComboBox2_Length = 4;
                    ComboBox2_Watermark = vYear;
                    break;
            }

            // Same choice for the third pattern part and the third box.
            switch (dateSplit[2].ElementAt(0))
            {
                case 'M':
                    ComboBox3_Items = month;
                    ComboBox3_Length = 2;
                    ComboBox3_Watermark = vMonth;
                    break;
                case 'd':
                    ComboBox3_Items = day;
                    ComboBox3_Length = 2;
                    ComboBox3_Watermark = vDay;
                    break;
                case 'y':
                    ComboBox3_Items = year;
                    ComboBox3_Length = 4;
                    ComboBox3_Watermark = vYear;
                    break;
            }

            // DateValue is still empty here, so this clears the texts and sets IsDateIncomplete to
            // true. The template parts are not yet known, so no selection is reset.
            UpdateComboBoxes();
            // Template parts exist only after the template is applied, so the text-changed handler
            // is wired on Loaded.
            Loaded += OnLoaded;
        }


        #endregion //Constructor


        #region Methods


        /// <summary>
        /// Joins the three texts with the culture separator as soon as any box has text, even if
        /// the others are empty. For example, 05, empty and empty with separator "." give "05..".
        /// When the joined text differs from the current value, writing DateValue runs its change
        /// callback, which calls UpdateComboBoxes.
        /// </summary>
        private void UpdateDateValue()
        {
            if (!LanreLixStringExtensions.IsNullOrEmpty(ComboBox1_Text) || !LanreLixStringExtensions.IsNullOrEmpty(ComboBox2_Text) || !LanreLixStringExtensions.IsNullOrEmpty(ComboBox3_Text))
            {
                string sep = CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
                string v = ComboBox1_Text + sep + ComboBox2_Text + sep + ComboBox3_Text;

                SetValue(DateValueProperty, v);
            }
            else
            {
                // With all boxes empty, DateValue becomes empty, and the callback then also clears
                // the box selections.
                SetValue(DateValueProperty, string.Empty);
            }
        }

        /// <summary>
        /// Works the reverse way from UpdateDateValue. If DateValue parses as a date under the
        /// current culture, each box text is rebuilt from that date in pattern order. If DateValue
        /// is empty, texts and selections are cleared. Any other unparseable text, such as "05..",
        /// leaves the texts as the user typed them.
        /// </summary>
        private void UpdateComboBoxes()
        {
            DateTime parsedDate;
            if (DateTime.TryParse(DateValue, out parsedDate))
            {
                // An entry stays null when its pattern part starts with none of d, M or y.
                string[] cbText = new string[3];
                string[] coSplit = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Split(new[] { CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator }, StringSplitOptions.None);

                for (int i = 0; i < 3; i++)
                {
                    if (coSplit[i].StartsWith("d"))
                    {
                        // Day and month are written with two digits and the year without padding;
                        // for day 7 and month 3 this gives "07" and "03".
                        cbText[i] = parsedDate.Day.ToString("00");
                    }
                    else if (coSplit[i].StartsWith("M"))
                    {
                        cbText[i] = parsedDate.Month.ToString("00");
                    }
                    else if (coSplit[i].StartsWith("y"))
                    {
                        cbText[i] = parsedDate.Year.ToString();
                    }
                }

                ComboBox1_Text = cbText[0];
                ComboBox2_Text = cbText[1];
                ComboBox3_Text = cbText[2];
            }
            else if (string.IsNullOrEmpty(DateValue))
            {
                ComboBox1_Text = string.Empty;
                ComboBox2_Text = string.Empty;
                ComboBox3_Text = string.Empty;

                // Setting the index to -1 clears any picked item. The check for null is needed
                // because this also runs from the constructor, before a template exists.
                if (_dateBox1 != null)
                {
                    _dateBox1.SelectedIndex = -1;
                }

                if (_dateBox2 != null)
                {
                    _dateBox2.SelectedIndex = -1;
                }

                if (_dateBox3 != null)
                {
                    _dateBox3.SelectedIndex = -1;
                }
            }

            // This is evaluated on every call, including when DateValue did not parse. For "05.."
            // two texts stay empty, so the flag is true.
            bool dateIncomplete = LanreLixStringExtensions.IsNullOrEmpty(ComboBox1_Text) || LanreLixStringExtensions.IsNullOrEmpty(ComboBox2_Text) || LanreLixStringExtensions.IsNullOrEmpty(ComboBox3_Text);
            SetValue(IsDateIncompleteProperty, dateIncomplete);
        }


        #region ComboBox Handling


        /// <summary>
        /// Removes non-digit characters from each text, parses what is left, and rewrites a value
        /// from 0 to 9 with a leading zero. For example, "7" becomes "07" and "3." becomes "03",
        /// while "12", "2024" and an empty text (which fails to parse) stay unchanged. It is
        /// applied to all three boxes, whichever one lost focus.
        /// </summary>
        private void ComboBoxes_AddPrecedingZero()
        {
            int value1 = 0, value2 = 0, value3 = 0;
            bool value1ok = false, value2ok = false, value3ok = false;
            // Matches any single non-digit character, so replacing matches with "" keeps digits
            // only.
            string filter = @"[^\d]";

            value1ok = Int32.TryParse(System.Text.RegularExpressions.Regex.Replace(ComboBox1_Text, filter, ""), out value1);
            value2ok = Int32.TryParse(System.Text.RegularExpressions.Regex.Replace(ComboBox2_Text, filter, ""), out value2);
            value3ok = Int32.TryParse(System.Text.RegularExpressions.Regex.Replace(ComboBox3_Text, filter, ""), out value3);

            if (value1ok && value1 >= 0 && value1 < 10)
            {
                // Only the text property is written here; DateValue is brought up to date
                // afterwards by UpdateDateValue in DateBox_LostFocus.
                SetValue(ComboBox1_TextProperty, "0" + value1);
            }

            if (value2ok && value2 >= 0 && value2 < 10)
            {
                SetValue(ComboBox2_TextProperty, "0" + value2);
            }

            if (value3ok && value3 >= 0 && value3 < 10)
            {
                SetValue(ComboBox3_TextProperty, "0" + value3);
            }
        }

        /// <summary>
        /// Moves keyboard focus from whichever element holds it to the next one in tab order. It
        /// does nothing if the focused element is not a FrameworkElement.
        /// </summary>
        private void MoveFocusToNext()
        {
            TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
            FrameworkElement tElement = Keyboard.FocusedElement as FrameworkElement;

            if (tElement != null)
            {
                tElement.MoveFocus(tRequest);
            }
        }


        #endregion //ComboBox Handling


        #region User Interactions


        /// <summary>
        /// Called when [apply template].
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are removed from the previously found parts first, so re-applying a
            // template leaves no old parts wired to this control and does not attach them twice.
            if (_dateBox1 != null)
            {
                _dateBox1.LostFocus -= DateBox_LostFocus;
                _dateBox1.KeyDown -= DateBox_KeyDown;
                _dateBox1.PreviewTextInput -= DateBox_PreviewTextInput;
            }

            if (_dateBox2 != null)
            {
                _dateBox2.LostFocus -= DateBox_LostFocus;
                _dateBox2.KeyDown -= DateBox_KeyDown;
                _dateBox2.PreviewTextInput -= DateBox_PreviewTextInput;
            }


            if (_dateBox3 != null)
            {
                _dateBox3.LostFocus -= DateBox_LostFocus;
                _dateBox3.KeyDown -= DateBox_KeyDown;
                _dateBox3.PreviewTextInput -= DateBox_PreviewTextInput;
            }

            // The as cast yields null for a missing or wrongly typed part, and the checks below
            // then skip that box.
            _dateBox1 = GetTemplateChild(LanreLixDateSelector.TemplatePartComboBox1) as LanreLixComboBox;
            _dateBox2 = GetTemplateChild(LanreLixDateSelector.TemplatePartComboBox2) as LanreLixComboBox;
            _dateBox3 = GetTemplateChild(LanreLixDateSelector.TemplatePartComboBox3) as LanreLixComboBox;

            if (_dateBox1 != null)
            {
                // Starts with no item selected.
                _dateBox1.SelectedIndex = -1;
                // Losing focus commits the box: its text is padded and then joined into DateValue.
                _dateBox1.LostFocus += DateBox_LostFocus;

                // Separator keys move focus instead of being typed.
                _dateBox1.KeyDown += DateBox_KeyDown;
                // Text input that no item of the box could match is rejected before it reaches the
                // text.
                _dateBox1.PreviewTextInput += DateBox_PreviewTextInput;
            }

            if (_dateBox2 != null)
            {
                _dateBox2.SelectedIndex = -1;
                _dateBox2.LostFocus += DateBox_LostFocus;

                _dateBox2.KeyDown += DateBox_KeyDown;
                _dateBox2.PreviewTextInput += DateBox_PreviewTextInput;
            }

            if (_dateBox3 != null)
            {
                _dateBox3.SelectedIndex = -1;
                _dateBox3.LostFocus += DateBox_LostFocus;

                _dateBox3.KeyDown += DateBox_KeyDown;
                _dateBox3.PreviewTextInput += DateBox_PreviewTextInput;
            }
        }

        /// <summary>
        /// Called when [lost focus].
        /// </summary>
        private void DateBox_LostFocus(object sender, EventArgs e)
        {
            if (sender is LanreLixComboBox)
            {
                // Padding runs before the join, so DateValue receives "07" rather than "7".
                ComboBoxes_AddPrecedingZero();
            }

            UpdateDateValue();
        }

        /// <summary>
        /// Called when the text of a contained DateBox changes.
        /// </summary>
        private void DateBox_TextChanged(object sender, EventArgs e)
        {
            LanreLixComboBox cb = sender as LanreLixComboBox;
            if (cb != null)
            {
                // Matches one or more dots at the end of the text. When present, they are
                // selected, so the next typed character replaces them.
                string filter = @"(\.+)$";
                var regex = System.Text.RegularExpressions.Regex.Match(cb.Text, filter);
                if (regex != null && regex.Length > 0)
                {
                    // Both values are reset to 0 before the new range is set, so the start and
                    // length apply to a cleared selection.
                    cb.SelectionStart = cb.SelectionLength = 0;
                    cb.SelectionStart = regex.Index;
                    cb.SelectionLength = regex.Length;
                }

                // Finds the first run of digits. Once its length reaches the box's MaxLength,
                // focus moves on; for example, typing the second digit of "12" into a box with
                // MaxLength 2 moves to the next box.
                filter = @"(\d+)";
                regex = System.Text.RegularExpressions.Regex.Match(cb.Text, filter);
                if (regex != null && regex.Length >= cb.MaxLength)
                {
                    MoveFocusToNext();
                }
            }
        }

        /// <summary>
        /// Called when [key down].
        /// </summary>
        private void DateBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (_dateSeparators.Contains(e.Key))
            {
                // The key is marked handled so it goes no further, and then focus moves to the
                // next box.
                e.Handled = true;
                MoveFocusToNext();
            }
        }

        /// <summary>
        /// Called when [preview text input].
        /// </summary>
        private void DateBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Predicts the box text after this input and blocks the input if no item could match
            // that text.
            LanreLixComboBox cb = sender as LanreLixComboBox;
            if (cb != null)
            {
                string inputText = cb.Text;
                // Typed text replaces a selection, so the selected range is removed before the
                // typed text is inserted.
                if (cb.SelectionStart >= 0 && cb.SelectionLength > 0)
                {
                    inputText = inputText.Remove(cb.SelectionStart, cb.SelectionLength);
                }
                // In a day box holding "3" with the caret at the end, typing "5" gives "35", which
                // no item from 01 to 31 starts or ends with, so it is rejected. Typing "1" gives
                // "31" and is allowed.
                var inputString = inputText.Insert(cb.SelectionStart, e.Text);
                bool found = false;

                foreach (LanreLixComboBoxItem ci in cb.Items)
                {
                    // Starts-with allows building a value from its first digit. Ends-with allows a
                    // single digit such as "7" in a month box, where no item starts with 7 but
                    // "07" ends with it.
                    if (ci.Content.ToString().StartsWith(inputString) || ci.Content.ToString().EndsWith(inputString))
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    // Marking the input handled stops it from being inserted into the box.
                    e.Handled = true;
                }
            }
        }


        #endregion //User Interactions


        #region Events


        /// <summary>
        /// Called when the <see cref="LanreLixDateSelector"/> has loaded.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The text-changed handler is attached on Loaded with AddHandler rather than in
            // OnApplyTemplate. Each Loaded event removes it first, so it is attached only once.
            _dateBox1?.RemoveHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(DateBox_TextChanged));
            // A new delegate for the same method still matches in RemoveHandler, so the removal
            // undoes an add made by an earlier Loaded event.
            _dateBox1?.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(DateBox_TextChanged));
            _dateBox2?.RemoveHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(DateBox_TextChanged));
            _dateBox2?.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(DateBox_TextChanged));
            _dateBox3?.RemoveHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(DateBox_TextChanged));
            _dateBox3?.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(DateBox_TextChanged));
        }


        #endregion //Events


        #endregion //Methods
    }
}
