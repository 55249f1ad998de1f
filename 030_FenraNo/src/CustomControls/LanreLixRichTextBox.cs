/*
 * Extends a WPF RichTextBox so that its plain-text Text property can carry links, written either
 * as "[[address|label]]" markup or as bare web addresses, which the document shows as clickable
 * LanreLixHyperlink elements. Setting Text rewrites the whole document. With detection on,
 * DetectURLs then wraps each address, records it in _presentHyperlinks and shifts the caret target
 * textPointerOffset. A user edit runs the other way: OnTextChanged turns the document back into
 * markup through ProcessTextWithHyperLinks and MatchHyperlink, which find links by label and
 * stored character index, and then assigns Text, which renders everything again. The link and
 * unlink commands rebuild Text the same way around the link at the caret, and the static
 * _IsTextSet flag keeps the document rewrite from re-entering the edit path.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using FenraNo.Commands;
using FenraNo.InputControls;
using System.Text.RegularExpressions;
using System.Windows.Navigation;

namespace FenraNo.CustomControls
{
    public class LanreLixRichTextBox : RichTextBox
    {
        #region Fields


        /// <summary>
        /// Backing stores for LinkCommand and UnLinkCommand, filled on first read unless a value
        /// was set first.
        /// </summary>
        ICommand _linkCommand;
        ICommand _unlinkCommand;
        /// <summary>
        /// Static, so every instance of the control shares it. It is true only while
        /// OnTextPropertyChanged rewrites a document, so OnTextChanged ignores the changes that
        /// this rewrite causes.
        /// </summary>
        private static bool _IsTextSet = false;


        /// <summary>
        /// holds the position offset for the caret to gain the same 
        /// cursor position after modification, because replacing the text string
        /// of the RichTextBox changes cursor position to document end
        /// </summary>
        private int textPointerOffset;

        /// <summary>
        /// holds the text length to define added or removed chars
        /// </summary>
        private int previoustextLength;


        /// <summary>
        /// static value of the number of added textpointer offset chars,
        /// that are added to the string by Hyperlink construction to mantain 
        /// the same start index
        /// </summary>
        private static int textStartOffest = 2;

        /// <summary>
        /// static value of the number of added textpointer offset chars,
        /// that are added to the string by Hyperlink construction to mantain 
        /// the same text end-index
        /// </summary>
        private static int textLabelOffest = 3;


        /// <summary>
        /// holds the actual number of hyperlinks (links without label) that occur on the page,
        /// </summary>
        private int numberOfFoundLinksWithoutLabel;
        #endregion

        #region Properties

        #region StylePattern

        /// <summary>
        /// StylePattern Dependency Property
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty =
            DependencyProperty.Register("StylePattern", typeof(FenraNo.SiEStylePatternTextBox), typeof(LanreLixRichTextBox),
                new FrameworkPropertyMetadata(SiEStylePatternTextBox.Default));

        /// <summary>
        /// Gibt zurück oder setzt das visuelle Pattern welches dieser ToggleButton annehmen soll.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt das visuelle Pattern welches dieser ToggleButton annehmen soll.")]
        public FenraNo.SiEStylePatternTextBox StylePattern
        {
            get { return (FenraNo.SiEStylePatternTextBox)GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }

        #endregion

        #region IsEmpty

        /// <summary>
        /// Recomputed only in OnTextPropertyChanged; a user edit reaches it through the Text
        /// assignment at the end of OnTextChanged.
        /// </summary>
        public static readonly DependencyProperty IsEmptyProperty =
            DependencyProperty.Register("IsEmpty", typeof(bool), typeof(LanreLixRichTextBox), new FrameworkPropertyMetadata(true));
        /// <summary>
        /// Gibt an, ob die RichTextBox leer ist.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob die RichTextBox leer ist.")]
        public bool IsEmpty
        {
            get { return (bool)GetValue(IsEmptyProperty); }
            set { SetValue(IsEmptyProperty, value); }
        }
        #endregion

        #region HyperlinkCommand

        public static readonly DependencyProperty HyperlinkCommandProperty =
           DependencyProperty.Register("HyperlinkCommand", typeof(ICommand), typeof(LanreLixRichTextBox), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Ein Command, der aufgerufen wird, wenn ein Hyperlink angeklickt wurde. Wird nur verwendet, wenn IsHyperlinkDetectionEnabled auf true gesetzt ist.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Ein Command, der aufgerufen wird, wenn ein Hyperlink angeklickt wurde. Wird nur verwendet, wenn IsHyperlinkDetectionEnabled auf true gesetzt ist.")]
        public ICommand HyperlinkCommand
        {
            get { return (ICommand)GetValue(HyperlinkCommandProperty); }
            set { SetValue(HyperlinkCommandProperty, value); }
        }

        #endregion

        #region UseHyperlinkStyleProperties

        /// <summary>
        /// Read only while links are being created, so switching it later neither binds nor unbinds
        /// links already placed.
        /// </summary>
        public static readonly DependencyProperty UseHyperlinkStylePropertiesProperty =
           DependencyProperty.Register("UseHyperlinkStyleProperties", typeof(bool), typeof(LanreLixRichTextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Gibt zurück oder setzt, ob die Bindings für die ForegroundColors, TextDecorations, FontWeight gesetzt werden sollen.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt, ob die Bindings für die ForegroundColors, TextDecorations, FontWeight gesetzt werden sollen.")]
        public bool UseHyperlinkStyleProperties
        {
            get { return (bool)GetValue(UseHyperlinkStylePropertiesProperty); }
            set { SetValue(UseHyperlinkStylePropertiesProperty, value); }
        }
        #endregion

        #region HyperlinkForegroundColor

        public static readonly DependencyProperty HyperlinkForegroundColorProperty =
            DependencyProperty.Register("HyperlinkForegroundColor", typeof(Brush), typeof(LanreLixRichTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Die ForegroundColor der Hyperlinks.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Die ForegroundColor der Hyperlinks.")]
        public Brush HyperlinkForegroundColor
        {
            get { return (Brush)GetValue(HyperlinkForegroundColorProperty); }
            set { SetValue(HyperlinkForegroundColorProperty, value); }
        }

        #endregion

        #region HyperlinkPressedForegroundColor

        public static readonly DependencyProperty HyperlinkPressedForegroundColorProperty =
            DependencyProperty.Register("HyperlinkPressedForegroundColor", typeof(Brush), typeof(LanreLixRichTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Die ForegroundColor der Hyperlinks für den IsPressed-Zustand.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Die ForegroundColor der Hyperlinks für den IsPressed-Zustand.")]
        public Brush HyperlinkPressedForegroundColor
        {
            get { return (Brush)GetValue(HyperlinkPressedForegroundColorProperty); }
            set { SetValue(HyperlinkPressedForegroundColorProperty, value); }
        }
        #endregion

        #region HyperlinkMouseOverForegroundColor

        public static readonly DependencyProperty HyperlinkMouseOverForegroundColorProperty =
          DependencyProperty.Register("HyperlinkMouseOverForegroundColor", typeof(Brush), typeof(LanreLixRichTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Die ForegroundColor der Hyperlinks für den IsMouseOver-Zustand.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Die ForegroundColor der Hyperlinks für den IsMouseOver-Zustand.")]
        public Brush HyperlinkMouseOverForegroundColor
        {
            get { return (Brush)GetValue(HyperlinkMouseOverForegroundColorProperty); }
            set { SetValue(HyperlinkMouseOverForegroundColorProperty, value); }
        }
        #endregion

        #region HyperlinkTextDecorations

        /// <summary>
        /// Defaults to the same value as Inline.TextDecorations, just as HyperlinkFontWeight below
        /// defaults to the TextElement.FontWeight default.
        /// </summary>
        public static readonly DependencyProperty HyperlinkTextDecorationsProperty =
           DependencyProperty.Register("HyperlinkTextDecorations", typeof(TextDecorationCollection), typeof(LanreLixRichTextBox), new FrameworkPropertyMetadata(Inline.TextDecorationsProperty.DefaultMetadata.DefaultValue, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Die TextDecorations des Hyperlinks.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Die TextDecorations des Hyperlinks.")]
        public TextDecorationCollection HyperlinkTextDecorations
        {
            get { return (TextDecorationCollection)GetValue(HyperlinkTextDecorationsProperty); }
            set { SetValue(HyperlinkTextDecorationsProperty, value); }
        }
        #endregion

        #region HyperlinkFontWeight
        public static readonly DependencyProperty HyperlinkFontWeightProperty =
           DependencyProperty.Register("HyperlinkFontWeight", typeof(FontWeight), typeof(LanreLixRichTextBox), new FrameworkPropertyMetadata(TextElement.FontWeightProperty.DefaultMetadata.DefaultValue, FrameworkPropertyMetadataOptions.None));


        /// <summary>
        /// Die FontWeight des Hyperlinks.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Die FontWeight des Hyperlinks.")]
        public FontWeight HyperlinkFontWeight
        {
            get { return (FontWeight)GetValue(HyperlinkFontWeightProperty); }
            set { SetValue(HyperlinkFontWeightProperty, value); }
        }

        #endregion

        #region Watermark

        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register(
          "Watermark", typeof(string), typeof(LanreLixRichTextBox),
          new FrameworkPropertyMetadata(string.Empty));
        /// <summary>
        /// Gibt zurück oder setzt das Wasserzeichen, dass angezeigt werden soll. Das Wasserzeichen wird nur angezeigt, wenn ShowWatermark und IsRichTextBoxEmpty auf True sind.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt das Wasserzeichen, dass angezeigt werden soll. Das Wasserzeichen wird nur angezeigt, wenn ShowWatermark und IsRichTextBoxEmpty auf True sind.")]
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        #endregion

        #region ShowWatermark

        public static readonly DependencyProperty ShowWatermarkProperty =
          DependencyProperty.Register(
          "ShowWatermark", typeof(bool), typeof(LanreLixRichTextBox),
          new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Gibt zurück oder setzt einen Wert der angibt, ob ein Wasserzeichen angezeigt werden soll oder nicht.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert der angibt, ob ein Wasserzeichen angezeigt werden soll oder nicht.")]
        public bool ShowWatermark
        {
            get { return (bool)GetValue(ShowWatermarkProperty); }
            set { SetValue(ShowWatermarkProperty, value); }
        }
        #endregion

        #region Text

        /// <summary>
        /// Text is the stored form: plain text with links as "[[address|label]]" markup or bare
        /// addresses, while the document shows the rendered form with labels in place of markup.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                "Text", typeof(string), typeof(LanreLixRichTextBox),
                new FrameworkPropertyMetadata(string.Empty, TextPropertyChanged));

        /// <summary>
        /// Der Text für den RichTextBox Paragraphen.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Der Text für den RichTextBox Paragraphen.")]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        /// <summary>
        /// Forwards to the virtual instance method, so a derived class can react to Text changes by
        /// overriding it.
        /// </summary>
        private static void TextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LanreLixRichTextBox LanreLixRichTextBox = d as LanreLixRichTextBox;
            if (LanreLixRichTextBox != null)
            {
                LanreLixRichTextBox.OnTextPropertyChanged(e.OldValue as string, e.NewValue as string);
            }
        }

        /// <summary>
        /// Replaces the whole document with the current Text and ignores both arguments, which lets
        /// other code call it just to render Text again. The flag is raised first because the
        /// rewrite itself fires OnTextChanged, which would otherwise serialize the half-built
        /// document and set Text again.
        /// </summary>
        protected virtual void OnTextPropertyChanged(string oldValue, string newValue)
        {
            _IsTextSet = true;
            if (this.Text != null)
            {
                TextRange trGet = new TextRange(this.Document.ContentStart, this.Document.ContentEnd);
                // Assigning the range text drops every existing link and all formatting; links
                // come back only through DetectURLs.
                trGet.Text = this.Text;

                // With detection off, the markup stays in the document as typed text, so labelled
                // links then appear in their raw "[[address|label]]" form.
                if (IsHyperlinkDetectionEnabled)
                {
                    // Detect URLs in the current paragraph
                    DetectURLs(this.Text, this.Document.ContentStart);
                }
            }


            // The document counts as empty when the first insertion position after the start
            // equals the last one before the end, that is, when no content lies between them.
            TextPointer tpContentStart = Document.ContentStart.GetNextInsertionPosition(LogicalDirection.Forward);
            TextPointer tpContentEnd = Document.ContentEnd.GetNextInsertionPosition(LogicalDirection.Backward);

            // Blocks.Count is tested first, so the pointers, which GetNextInsertionPosition
            // returns as null when no position exists, are compared only when blocks are present.
            if (this.Document.Blocks.Count == 0 || tpContentStart.CompareTo(tpContentEnd) == 0)
            {
                this.IsEmpty = true;
            }
            else
            {
                this.IsEmpty = false;
            }

            // textPointerOffset is a symbol offset prepared by OnTextChanged, the link commands
            // and DetectURLs; when Text is set from outside, the value from the last internal edit
            // is reused. An offset past the end makes GetPositionAtOffset return null, and the
            // caret then stays where the rewrite put it.
            TextPointer caretPosition = this.Document.ContentStart.GetPositionAtOffset(textPointerOffset);
            if (caretPosition != null)
            {
                this.CaretPosition = caretPosition;
            }
            _IsTextSet = false;
        }

        #endregion

        #region IsHyperlinkDetectionEnabled

        public static readonly DependencyProperty IsHyperlinkDetectionEnabledProperty =
          DependencyProperty.Register(
              "IsHyperlinkDetectionEnabled", typeof(bool), typeof(LanreLixRichTextBox),
              new FrameworkPropertyMetadata(false, IsHyperlinkDetectionEnabledPropertyChanged));

        /// <summary>
        /// Gibt an, ob Hyperlinks erkannt werden sollen.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob Hyperlinks erkannt werden sollen.")]
        public bool IsHyperlinkDetectionEnabled
        {
            get { return (bool)GetValue(IsHyperlinkDetectionEnabledProperty); }
            set { SetValue(IsHyperlinkDetectionEnabledProperty, value); }
        }

        /// <summary>
        /// Renders the current Text again when detection is switched either way, but leaves an
        /// empty document alone.
        /// </summary>
        private static void IsHyperlinkDetectionEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LanreLixRichTextBox LanreLixRichTextBox = d as LanreLixRichTextBox;
            if (LanreLixRichTextBox != null)
            {
                TextPointer tpContentStart = LanreLixRichTextBox.Document.ContentStart.GetNextInsertionPosition(LogicalDirection.Forward);
                TextPointer tpContentEnd = LanreLixRichTextBox.Document.ContentEnd.GetNextInsertionPosition(LogicalDirection.Backward);

                if (LanreLixRichTextBox.Document.Blocks.Count == 0 || tpContentStart.CompareTo(tpContentEnd) == 0)
                {
                    return;
                }

                // The changed values are booleans, so both "as string" casts give null;
                // OnTextPropertyChanged does not read them.
                LanreLixRichTextBox.OnTextPropertyChanged(e.OldValue as string, e.NewValue as string);
            }
        }


        #endregion

        #region IsHyperLink

        /// <summary>
        /// Decides whether AddEditHyperLink edits the link under the caret or adds a new one.
        /// </summary>
        public static readonly DependencyProperty IsHyperLinkProperty =
          DependencyProperty.Register(
          "IsHyperLink", typeof(bool), typeof(LanreLixRichTextBox),
          new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Gibt an, ob der Cursor sich gerade auf einem Hyperlink befindet.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob der Cursor sich gerade auf einem Hyperlink befindet.")]
        public bool IsHyperLink
        {
            get { return (bool)GetValue(IsHyperLinkProperty); }
            set { SetValue(IsHyperLinkProperty, value); }
        }
        #endregion

        #region IsOnFocus
        public static readonly DependencyProperty IsOnFocusProperty =
            DependencyProperty.Register(
            "IsOnFocus", typeof(bool), typeof(LanreLixRichTextBox),
            new FrameworkPropertyMetadata(null));
        /// <summary>
        /// Gibt an, ob die RichtTextBox gerade im Focus ist.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob die RichtTextBox gerade im Focus ist.")]
        public bool IsOnFocus
        {
            get { return (bool)GetValue(IsOnFocusProperty); }
            set { SetValue(IsOnFocusProperty, value); }
        }
        #endregion
        #region IsSingleLineTextWrapped

        /// <summary>
        /// Settable only inside the class, by UpdateIsSingleLineTextWrapped on size changes.
        /// </summary>
        public static readonly DependencyProperty IsSingleLineTextWrappedProperty =
           DependencyProperty.Register(
           "IsSingleLineTextWrapped", typeof(bool), typeof(LanreLixRichTextBox),
           new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gibt an, ob ein einzeiliger Text aufgrund von Wrapping umgebrochen wurde.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob ein einzeiliger Text aufgrund von Wrapping umgebrochen wurde.")]
        public bool IsSingleLineTextWrapped
        {
            get { return (bool)GetValue(IsSingleLineTextWrappedProperty); }
            private set { SetValue(IsSingleLineTextWrappedProperty, value); }
        }

        #endregion
        #region LinkCommand

        /// <summary>
        /// Created on first read and then kept; a value assigned through the setter replaces it.
        /// </summary>
        public ICommand LinkCommand
        {
            get
            {
                if (this._linkCommand == null)
                    this._linkCommand = new LanreLixRelayCommand(this.ExecuteLinkCommand, null);
                return this._linkCommand;
            }
            set { this._linkCommand = value; }
        }

        /// <summary>
        /// Opens the add or edit dialog for the link at the caret, the selection, or the word at
        /// the caret.
        /// </summary>
        private void ExecuteLinkCommand(object obj)
        {
            AddEditHyperLink();
        }

        #endregion

        #region UnLinkCommand

        public ICommand UnLinkCommand
        {
            get
            {
                if (this._unlinkCommand == null)
                    this._unlinkCommand = new LanreLixRelayCommand(this.ExecuteUnLinkCommand, null);
                return this._unlinkCommand;
            }
            set { this._unlinkCommand = value; }
        }

        /// <summary>
        /// Turns the link under the caret back into plain text: the text before and after the link
        /// is serialized again with the remaining links, and the visible label goes back between
        /// them without markup.
        /// </summary>
        private void ExecuteUnLinkCommand(object obj)
        {
            TextPointer labelStart, labelEnd;
            // labelStart and labelEnd bound the link's visible text; if the caret is not on a
            // link, the label comes back empty.
            string hyperlinkLabel = GetHyperLinkLabel(out labelStart, out labelEnd);
            string timmedStart = new TextRange(this.Document.ContentStart, labelStart).Text;

            string timmedEnd = new TextRange(labelEnd, this.Document.ContentEnd).Text;


            // The stored entry is found by its label and by its character index, which equals the
            // length of the text before the link.
            HyperLinkdData data = findHyperLinkDataItem(hyperlinkLabel, timmedStart.Length);
            if (data != null)
            {
                _presentHyperlinks.Remove(data);
            }

            // Reset before serializing, so MatchHyperlink counts only the plain links met during
            // this rebuild.
            numberOfFoundLinksWithoutLabel = 0;
            int nmb;
            string startProcessed = ProcessTextWithHyperLinks(timmedStart, 0, out nmb);


            int nmb2;
            // The text after the link is matched in stored coordinates, where its first character
            // sits at the start length plus the label length.
            string endProcessed = ProcessTextWithHyperLinks(timmedEnd, timmedStart.Length + hyperlinkLabel.Length, out nmb2);

            Func<Char, bool> equals = x => x.Equals('\n');
            int controlValue = timmedStart.Count(equals);

            // Each link matched in the start text adds 3 twice, that is 6 symbols, and each
            // newline adds 2. Example: start text "ab" with no links or newlines gives 2 + 2 + 0 +
            // 0 = 4.
            int textLabelOffset = textLabelOffest * nmb;
            this.textPointerOffset = timmedStart.Length + textStartOffest + (textLabelOffset * 2);
            this.textPointerOffset += (controlValue * 2);

            // Setting Text renders the document again; with detection on, a label that is itself a
            // web address becomes a link again.
            this.Text = startProcessed + hyperlinkLabel + endProcessed;
            IsHyperLink = false;

        }

        #endregion

        /// <summary>
        /// Points DefaultStyleKey at this type, so the control looks up a theme style keyed by
        /// LanreLixRichTextBox rather than the RichTextBox style.
        /// </summary>
        static LanreLixRichTextBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(LanreLixRichTextBox),
                new FrameworkPropertyMetadata(typeof(LanreLixRichTextBox)));

        }

        #endregion
        #region Constructor

        /// <summary>
        /// IsSingleLineTextWrapped is recomputed here on each size change; no other code in this
        /// class triggers it.
        /// </summary>
        public LanreLixRichTextBox()
        {
            SizeChanged += UpdateIsSingleLineTextWrapped;
        }
        #endregion
        #region private Fields
        /// <summary>
        /// Links found by the last DetectURLs run, in the order their words occur. Each entry holds
        /// its label, its address and HyperLinkIndex, the character index of the link's start in
        /// the document text at detection time. ProcessTextWithHyperLinks relies on this order when
        /// it shifts later replacements by the growth of earlier ones.
        /// </summary>
        List<HyperLinkdData> _presentHyperlinks = new List<HyperLinkdData>();
        private string _selectedLabel = string.Empty;
        /// <summary>
        /// Guards the rebuild in OnTextChanged. The Text assignment inside it re-enters
        /// OnTextChanged on the same thread, which a Monitor lock allows.
        /// </summary>
        private object lockOnText = new object();
        #endregion

        #region overrides

        /// <summary>
        /// Records the document's character count before each key is handled; OnTextChanged
        /// subtracts the new count to learn how many characters the key added or removed. Changes
        /// made without a key press see the value from the last key.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            TextRange textRange = new TextRange(this.Document.ContentStart, this.Document.ContentEnd);
            this.previoustextLength = textRange.Text.Length;
        }

        /// <summary>
        /// Rebuilds Text after a user edit. The document is split at the caret, and each half is
        /// turned back into markup. The left half is matched in current coordinates, and the right
        /// half is shifted back to the coordinates of the last detection, which the stored link
        /// indices use.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Skipped while OnTextPropertyChanged rewrites the document, since that rewrite also
            // fires this handler.
            if (_IsTextSet != true)
            {
                lock (lockOnText)
                {
                    TextRange wholeTextCursor = new TextRange(this.Document.ContentStart, this.Document.ContentEnd);

                    TextRange trigger = new TextRange(this.Document.ContentStart, this.CaretPosition);
                    TextRange rest = new TextRange(this.CaretPosition, this.Document.ContentEnd);

                    int nmb;

                    // Caret at the very start: the whole text is processed at offset 0 without any
                    // length shift, and textPointerOffset is left unchanged.
                    if (trigger.Text.Equals(string.Empty))
                    {
                        this.Text = ProcessTextWithHyperLinks(wholeTextCursor.Text, 0, out nmb);
                        return;
                    }

                    Func<Char, bool> equals = x => x.Equals('\n');
                    // Newlines before the caret, each adding two symbols to the caret offset
                    // below.
                    int controlValue = trigger.Text.Count(equals);
                    numberOfFoundLinksWithoutLabel = 0;

                    int nmbTrigger;
                    string processedTrigger = ProcessTextWithHyperLinks(trigger.Text, 0, out nmbTrigger);

                    // Each link matched in the left half is counted as 3 and doubled below, that
                    // is 6 symbols.
                    int textLabelOffset = textLabelOffest * nmbTrigger;

                    // When the rebuilt left half begins with "[[" and ends with "]]", the 2 start
                    // symbols are left out. Example: left text "ab" with no links or newlines
                    // gives 2 + 2 = 4; with one link and one newline before the caret it gives 2 +
                    // 2 + 6 + 2 = 12.
                    if ((processedTrigger.StartsWith("[[")) && (processedTrigger.EndsWith("]]")))
                    {
                        this.textPointerOffset = trigger.Text.Length + (textLabelOffset * 2);
                    }
                    else
                    {
                        this.textPointerOffset = trigger.Text.Length + textStartOffest + (textLabelOffset * 2);
                    }
                    this.textPointerOffset += (controlValue * 2);

                    int triggerOffest = trigger.Text.Length;
                    int LengthDiff = this.previoustextLength - wholeTextCursor.Text.Length;

                    triggerOffest += LengthDiff;

                    int nmbRest;
                    string processedRest = ProcessTextWithHyperLinks(rest.Text, triggerOffest, out nmbRest);


                    // Assigning Text renders the document again, runs detection again and places
                    // the caret at textPointerOffset.
                    this.Text = processedTrigger + processedRest;

                }
            }
        }
 

        /// <summary>
        /// Attached to every detected link; passes the link's absolute address to NavigateToUri.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RoutedEventArgs e)
        {
            var link = sender as Hyperlink;
            if (link != null)
                NavigateToUri(link.NavigateUri.AbsoluteUri);
        }

        /// <summary>
        /// Keeps IsHyperLink in step with the caret after keyboard moves, but only while this
        /// control has focus.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (this.IsFocused)
            {
                IsHyperLink = IsCursorOnHyperLink();
                TextRange tr = new TextRange(this.Document.ContentStart, this.CaretPosition);
                string trigger = tr.Text;
            }
        }

        /// <summary>
        /// The same check when this control takes mouse capture, so clicking into a link updates
        /// IsHyperLink.
        /// </summary>
        protected override void OnGotMouseCapture(MouseEventArgs e)
        {
            if (this.IsFocused)
            {
                IsHyperLink = IsCursorOnHyperLink();
                TextRange tr = new TextRange(this.Document.ContentStart, this.CaretPosition);
                string trigger = tr.Text;
            }
        }

        /// <summary>
        /// On entry, sets IsOnFocus and evaluates IsHyperLink for the caret position.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            IsOnFocus = true;
            IsHyperLink = IsCursorOnHyperLink();
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Estimates the height of the text without wrapping and compares it with the laid-out
        /// extent. Example: two non-empty lines with a font Height of 16 give 32; an ExtentHeight
        /// of 48 means some line wrapped, so the flag becomes true.
        /// </summary>
        private void UpdateIsSingleLineTextWrapped(object sender, RoutedEventArgs e)
        {
            TextRange textRange = new TextRange(this.Document.ContentStart, this.Document.ContentEnd);

            string fontFamily = this.FontFamily.ToString();
            float fontSize = (float)this.FontSize;
            // System.Drawing supplies a line height for this font family and size, measured in
            // pixels.
            System.Drawing.Font font = new System.Drawing.Font(fontFamily, fontSize, System.Drawing.GraphicsUnit.Pixel);
            // RemoveEmptyEntries drops blank lines, so they do not count toward the estimate.
            int lineHeight = textRange.Text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length * font.Height;

            // Layout is forced first, so that ExtentHeight reflects the new size.
            this.UpdateLayout();
            if (lineHeight < (int)this.ExtentHeight)
            {
                IsSingleLineTextWrapped = true;
            }
            else
            {
                IsSingleLineTextWrapped = false;
            }
        }

        /// <summary>
        /// Runs detection over one paragraph's text, searching the document from that paragraph's
        /// start.
        /// </summary>
        private void DetectURLs(Paragraph par)
        {
            string text = new TextRange(par.ContentStart, par.ContentEnd).Text;
            DetectURLs(text, par.ContentStart);
        }

        /// <summary>
        /// Finds links in the text and wraps them in LanreLixHyperlink elements in the document,
        /// rebuilding _presentHyperlinks from scratch. Spaces inside "[[address|label]]" are
        /// replaced by "&lt;space&gt;" first so a labelled link stays one word when splitting.
        /// </summary>
        private void DetectURLs(string paragraphText, TextPointer position)
        {
            // Run offsets of links already placed; used only to tell whether any link has been
            // placed yet.
            List<Int32> wordPositions = new List<Int32>();
            _presentHyperlinks.Clear();

            // Matches "[[", a non-blank address, "|", and a label kept as short as possible, so
            // two links on one line stay separate.
            string pattern = @"\[\[\S+\|.+?\]\]";
            foreach (Match m in Regex.Matches(paragraphText, pattern, RegexOptions.IgnoreCase))
            {
                string correct = m.Value;
                string temp = correct.Replace(" ", "<space>");
                paragraphText = paragraphText.Replace(correct, temp);
            }

            // Each word is now an address, a labelled link or plain text; plain words fail
            // TryGetHyperlink and are skipped.
            string[] words = paragraphText.Split(new string[] { " ", "\n", "\r\n", "\t" }, StringSplitOptions.RemoveEmptyEntries);
           

            // Plain addresses longer than this are shown as their first 127 characters followed by
            // "...".
            const int maxTextLenght = 128;

            int posInText = 0;
            foreach (string originalwword in words)
            {
                // Trailing punctuation such as ")," is cut so the searched word matches the
                // address; the labelled-link test uses the untrimmed word.
                string word = RemoveSpecialCharactersAtEnd(originalwword);
                bool isLinkWithLabel = IsLinkWithLabel(originalwword);
                string linkLabel = string.Empty;

                if (isLinkWithLabel)
                {
                    // word becomes the address and linkLabel the label with its spaces restored;
                    // malformed markup yields two empty strings, which TryGetHyperlink rejects.
                    word = GetLinkAndLabel(word, out linkLabel);
                }

                Uri result;
                if (TryGetHyperlink(word, out result) && result != null)
                {
                    // The document pointer is not reset between words, so each search continues
                    // from the run where the previous link was found.
                    while (position != null)
                    {
                        if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                        {
                            int indexInRun = position.GetTextInRun(LogicalDirection.Forward).IndexOf(word);
                            // A hit at the start of a run is taken only while no link has been
                            // placed yet; after that, the walk moves on to the next context
                            // position.
                            if (indexInRun > 0 || (indexInRun == 0 && wordPositions.Count <= 0))
                            {
                                TextPointer resultStart, resultEnd;
                                if (isLinkWithLabel)
                                {
                                    resultStart = position.GetPositionAtOffset(indexInRun - "[[".Length);
                                    resultEnd = resultStart.GetPositionAtOffset(word.Length + linkLabel.Length + 5);
                                }
                                else
                                {
                                    resultStart = position.GetPositionAtOffset(indexInRun);
                                    resultEnd = resultStart.GetPositionAtOffset(word.Length);
                                }

                                // Character index of the link start, stored as HyperLinkIndex and
                                // later compared against by MatchHyperlink.
                                posInText = new TextRange(this.Document.ContentStart, resultStart).Text.Length;

                                // A range that would run past the document end stops the search
                                // for this word.
                                if (resultStart == null || resultEnd == null) { break; }

                                LanreLixHyperlink hyperLink = new LanreLixHyperlink(resultStart, resultEnd);
                                Border iconBorder = CreateHyperlinkIcon(hyperLink);

                                // Labelled links show only their label, so the markup disappears
                                // from view while Text keeps it.
                                if ((isLinkWithLabel) && (!string.IsNullOrEmpty(linkLabel)))
                                {
                                    hyperLink = SetHyperlinkInlines(hyperLink, linkLabel, iconBorder);
                                }
                                else if (word.Length > maxTextLenght)
                                {
                                    string newLinkContent = word;
                                    newLinkContent = word.Substring(0, maxTextLenght - 1) + "...";
                                    hyperLink = SetHyperlinkInlines(hyperLink, newLinkContent, iconBorder);
                                }
                                else
                                {
                                    hyperLink = SetHyperlinkInlines(hyperLink, word, iconBorder);
                                }

                                // The command is copied onto the link now; later changes to
                                // HyperlinkCommand reach only links created by the next detection.
                                if (HyperlinkCommand != null)
                                {
                                    hyperLink.Command = HyperlinkCommand;
                                }

                                // An application-wide style keyed by the LanreLixHyperlink type is
                                // applied when one is present.
                                var style = Application.Current.TryFindResource(typeof(LanreLixHyperlink)) as Style;
                                if (style != null)
                                {
                                    hyperLink.Style = style;
                                }

                                hyperLink.RequestNavigate += new RequestNavigateEventHandler(Hyperlink_RequestNavigate);
                                hyperLink.NavigateUri = result;

                                wordPositions.Add(indexInRun);
                                // Plain links are stored with their shown text, shortened if long,
                                // as label and the full word as address; ProcessTextWithHyperLinks
                                // writes the address back when the two differ.
                                if ((isLinkWithLabel) && (!LanreLixStringExtensions.IsNullOrEmpty(linkLabel)))
                                {
                                    _presentHyperlinks.Add(new HyperLinkdData(posInText, linkLabel, word, hyperLink));
                                }
                                else
                                {
                                    _presentHyperlinks.Add(new HyperLinkdData(posInText, word.Length > maxTextLenght ? word.Substring(0, maxTextLenght - 1) + "..." : word, word, hyperLink, false));
                                    // numberOfFoundLinksWithoutLabel holds the plain links matched
                                    // during the last rebuild, and each plain link beyond that
                                    // count moves the caret by 3 more symbols. Example: one plain
                                    // link was matched and a second is found now, so the list
                                    // count reaches 2, which exceeds 1, and 3 is added once.
                                    if (numberOfFoundLinksWithoutLabel < CountHyperlinksWithoutlabel())
                                    {
                                        this.textPointerOffset += 3;
                                    }
                                }



                                if (this.UseHyperlinkStyleProperties)
                                {
                                    SetHyperlinkBindings(hyperLink);
                                }
                                // Only the first acceptable occurrence from the current position
                                // is linked for each word.
                                break;

                            }
                        }
                        position = position.GetNextContextPosition(LogicalDirection.Forward);
                    }
                }
            }
        }

        private static bool TryGetHyperlink(string compareString, out Uri uriResult)
        {
            if (String.IsNullOrEmpty(compareString))
            {
                uriResult = null;
                return false;
            }

            if (compareString.StartsWith("www."))
            {
                compareString = compareString.Insert(0, "http://");
            }

            if (compareString.StartsWith("http://www."))
            {
                Func<Char, bool> equals = x => x.Equals('.');

                if (compareString.Count(equals) < 2)
                {
                    uriResult = null;
                    return false;
                }
            }
            else if (compareString.StartsWith("http://"))
            {
                Func<Char, bool> equals = x => x.Equals('.');

                if (compareString.Count(equals) < 1)
                {
                    uriResult = null;
                    return false;
                }
            }

            // Uri.TryCreate can set uriResult even when the scheme test then fails, so the return
            // value decides.
            return (Uri.TryCreate(compareString, UriKind.Absolute, out uriResult)
                && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps)
                );
        }

        private static string GetLinkAndLabel(string word, out string label)
        {
            if (word.Contains("[["))
            {
                word = word.Replace("[[", "");
                if (word.Contains("]]"))
                {
                    word = word.Replace("]]", "");
                    if (word.Contains('|'))
                    {
                        string[] splittedString = word.Split('|');
                        label = splittedString[1];
                        label = label.Replace("<space>", " ");
                        return splittedString[0];
                    }
                }
            }

            label = string.Empty;
            return string.Empty;
        }

        private static string RemoveSpecialCharactersAtEnd(string word)
        {
            if (word.Length >= 1)
            {
                char lastChar = word[word.Length - 1];
                while (!char.IsLetterOrDigit(lastChar) && lastChar != '/' && lastChar != ';' && !word.EndsWith("]]"))
                {
                    word = word.Substring(0, word.Length - 1);
                    if (word.Length <= 0)
                    {
                        break;
                    }
                    lastChar = word[word.Length - 1];
                }
            }

            return word;
        }

        /// <summary>
        /// Checks the markup shape loosely: the word only needs a leading "[[" plus a "|" and a
        /// "]]" anywhere in it.
        /// </summary>
        private static bool IsLinkWithLabel(string word)
        {
            bool hasLabel = false;
            if (word.StartsWith("[[") && word.Contains('|') && word.Contains("]]"))
            {
                hasLabel = true;
            }

            return hasLabel;
        }

        /// <summary>
        /// Hands the address to Process.Start; any exception from the launch is caught and ignored.
        /// </summary>
        private static void NavigateToUri(string absoluteUri)
        {
            try
            {
                Process.Start(new ProcessStartInfo(absoluteUri));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds an icon from the "FLAT_HyperLink" geometry resource, sized to 80% of the link
        /// font size, with its fill bound to the link's Foreground so it follows the link colour.
        /// Without that resource, an empty Border is returned.
        /// </summary>
        private Border CreateHyperlinkIcon(LanreLixHyperlink link)
        {
            Path visual = new Path();
            StreamGeometry motionIcon = new StreamGeometry();
            Border iconBorder = new Border();

            visual.Height = link.FontSize * 0.8;
            visual.Stretch = System.Windows.Media.Stretch.Uniform;
            motionIcon = Application.Current.TryFindResource("FLAT_HyperLink") as StreamGeometry;
            if (motionIcon != null)
            {
                visual.Data = motionIcon;

                iconBorder.Background = System.Windows.Media.Brushes.Transparent;
                iconBorder.Child = visual;
                iconBorder.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;

                Binding b = new Binding("Foreground");
                b.Source = link;

                visual.SetBinding(Path.FillProperty, b);
            }

            return iconBorder;
        }

        /// <summary>
        /// Replaces everything inside the link with one run of text, so the markup or long address
        /// it covered is no longer shown.
        /// </summary>
        private LanreLixHyperlink SetHyperlinkInlines(LanreLixHyperlink link, string text, Border iconBorder)
        {
            link.Inlines.Clear();
            link.Inlines.Add(text);
            return link;
        }

        /// <summary>
        /// Used for the caret and for the pointers that GetHyperLinkLabel walks; a Run nested
        /// deeper, for example inside a Bold within the link, reports false.
        /// </summary>
        private bool IsCursorOnHyperLink(TextPointer cursorPos)
        {
            bool isCursorOnHyperLink = false;

            // True only when the pointer sits in a Run whose direct parent is a LanreLixHyperlink.
            if ((cursorPos.Parent is Run) && ((cursorPos.Parent as Run).Parent is LanreLixHyperlink))
            {
                isCursorOnHyperLink = true;
            }
            return isCursorOnHyperLink;
        }

        private bool IsCursorOnHyperLink()
        {
            return IsCursorOnHyperLink(this.CaretPosition);
        }

        /// <summary>
        /// Finds the link text around the caret by stepping context positions outwards until the
        /// pointer leaves the link's runs. labelStart is one step forward from the start position,
        /// and labelEnd is the first position past the link. The returned text is what the link
        /// shows, such as its label rather than its markup. With the caret off any link, neither
        /// loop runs and the label is empty.
        /// </summary>
        private string GetHyperLinkLabel(out TextPointer labelStart, out TextPointer labelEnd)
        {
            string label = string.Empty;

            TextPointer curPos = this.CaretPosition;
            TextPointer startPos = curPos;

            while (IsCursorOnHyperLink(startPos))
            {
                startPos = startPos.GetNextContextPosition(LogicalDirection.Backward);
            }

            TextPointer endPos = curPos;
            while (IsCursorOnHyperLink(endPos))
            {
                endPos = endPos.GetNextContextPosition(LogicalDirection.Forward);
            }

            labelStart = startPos.GetNextContextPosition(LogicalDirection.Forward);
            labelEnd = endPos;

            TextRange range = new TextRange(startPos, endPos);
            return range.Text;


        }

        /// <summary>
        /// Shows the link dialog and, on OK, rebuilds Text with the chosen label and address as
        /// markup at the label's place. On a link it edits, with the current label and stored
        /// address filled in. Otherwise the selection, or else the word at the caret, becomes the
        /// label; when there is no word, the new link is inserted at the caret.
        /// </summary>
        void AddEditHyperLink()
        {
            LanreLixHyperLinkDialog linkWindow = new LanreLixHyperLinkDialog();

            TextPointer labelStart, labelEnd;
            string hyperlinkLabel = string.Empty;
            bool? dialogResult;
            if (IsHyperLink)
            {
                hyperlinkLabel = GetHyperLinkLabel(out labelStart, out labelEnd);
                int hyperLinkIndex = new TextRange(this.Document.ContentStart, labelStart).Text.Length;
                HyperLinkdData data = findHyperLinkDataItem(hyperlinkLabel, hyperLinkIndex);

                linkWindow.Title = "Edit Hyperlink";
                linkWindow.Label = hyperlinkLabel;
                if (data != null) linkWindow.Address = data.Address;


            }
            else
            {
                linkWindow.Title = "Add Hyperlink";

                TextSelection selectedText = this.Selection;
                if (selectedText.Text.Length > 0)
                {
                    hyperlinkLabel = selectedText.Text.Trim();
                    labelStart = selectedText.Start;
                    labelEnd = selectedText.End;
                    // Trim removes spaces from the label, but the end pointer is pulled back by
                    // only one position for a trailing space, and leading spaces stay inside the
                    // replaced range.
                    if (selectedText.Text.EndsWith(" "))
                    {
                        labelEnd = labelEnd.GetPositionAtOffset(-1);
                    }
                    linkWindow.Label = hyperlinkLabel;
                }
                else
                {
                    // labelStart comes back as the word start, and labelEnd is that start plus the
                    // word length.
                    hyperlinkLabel = GetTextOnCursorPosition(out labelStart);
                    if (!LanreLixStringExtensions.IsNullOrEmpty(hyperlinkLabel))
                    {
                        linkWindow.Label = hyperlinkLabel;
                    }
                    labelEnd = labelStart.GetPositionAtOffset(hyperlinkLabel.Length);
                }
            }


            dialogResult = linkWindow.ShowDialog();
            // A false dialog result leaves Text unchanged; focus returns to the control either
            // way.
            if (dialogResult.Value == true)
            {
                string newLabel = linkWindow.Label;
                string newAddress = linkWindow.Address;



                // Text before and after the label's range, in the document's current coordinates.
                string timmedStart = new TextRange(this.Document.ContentStart, labelStart).Text;
                string timmedEnd = new TextRange(labelEnd, this.Document.ContentEnd).Text;

                // An existing entry is looked up by the dialog's label at this index and removed
                // from the list.
                HyperLinkdData data = findHyperLinkDataItem(newLabel, timmedStart.Length);
                if (data != null)
                {
                    _presentHyperlinks.Remove(data);
                }

                Func<Char, bool> equals = x => x.Equals('\n');
                int controlValue = timmedStart.Count(equals);

                numberOfFoundLinksWithoutLabel = 0;
                int nmb;
                string startProcessed = ProcessTextWithHyperLinks(timmedStart, 0, out nmb);

                // The right part is matched as if it began after the new label, that is, at the
                // start length plus the label length.
                int posOffset = timmedStart.Length + newLabel.Length;

                int nmb3;
                string endProcessed = ProcessTextWithHyperLinks(timmedEnd, posOffset, out nmb3);

                string newString = "[[" + newAddress + "|" + newLabel + "]]";

                int textLabelOffset = textLabelOffest * nmb;
                // The caret lands after the new link. Example: start text "ab", label "Docs", and
                // no earlier links or newlines give 2 + 4 + 2 + 3 + 0 = 11.
                this.textPointerOffset = timmedStart.Length + newLabel.Length + textStartOffest + textLabelOffest + (textLabelOffset * 2);
                this.textPointerOffset += (controlValue * 2);

                // Setting Text renders the markup; with detection on, DetectURLs turns it into a
                // link that shows the label.
                this.Text = startProcessed + newString + endProcessed;
            }
            this.Focus();
        }

        private string ProcessTextWithHyperLinks(string text, int posOffset, out int numberHyperLinks)
        {

            numberHyperLinks = 0;
            string actualText = text;
            int posIndex;
            int j = 0;
            foreach (HyperLinkdData hyperData in _presentHyperlinks)
            {
                // An empty result means the link is not in this piece at its stored index.
                string newStyledHyperlink = MatchHyperlink(j, text, hyperData, 0, posOffset, out posIndex);
                // posIndex is found in the unmodified text, so it is shifted by how much earlier
                // replacements have grown actualText; this holds while the entries are in text
                // order.
                int lenghtDifference = actualText.Length - text.Length;
                int stylePos = posIndex + lenghtDifference;
                if (!LanreLixStringExtensions.IsNullOrEmpty(newStyledHyperlink))
                {
                    if (hyperData.IsWithLabel)
                    {
                        // Only labelled links are rewritten back to the "[[address|label]]"
                        // markup; plain links stay as their visible text, or get their full
                        // address back when shown shortened, yet are still counted in
                        // numberHyperLinks.
                        actualText = actualText.Remove(stylePos, hyperData.Label.Length);
                        actualText = actualText.Insert(stylePos, newStyledHyperlink);
                    }
                    else if (hyperData.Label != hyperData.Address)
                    {
                        actualText = actualText.Remove(stylePos, hyperData.Label.Length);
                        actualText = actualText.Insert(stylePos, hyperData.Address);
                    }
                    numberHyperLinks = numberHyperLinks + 1;
                }
                j++;
            }

            return actualText;
        }

        /// <summary>
        /// Searches text from startPos for the label and returns the replacement for the occurrence
        /// whose index plus posOffset equals the stored HyperLinkIndex, skipping earlier
        /// occurrences by recursion. posIndex is that occurrence's index in text. A plain link
        /// returns its label unchanged and increments numberOfFoundLinksWithoutLabel.
        /// </summary>
        private string MatchHyperlink(int runIndex, string text, HyperLinkdData hyperLinkData, int startPos, int posOffset, out int posIndex)
        {
            string etf = string.Empty;
            Match match = Regex.Match(text.Substring(startPos), Regex.Escape(hyperLinkData.Label));
            if (match.Success)
            {
                if (match.Index + posOffset == hyperLinkData.HyperLinkIndex)
                {
                    if (hyperLinkData.IsWithLabel)
                    {
                        etf = "[[" + hyperLinkData.Address + "|" + hyperLinkData.Label + "]]";
                        posIndex = startPos + match.Index;
                    }
                    else
                    {
                        etf = hyperLinkData.Label;
                        posIndex = startPos + match.Index;
                        numberOfFoundLinksWithoutLabel++;
                    }
                    return etf;
                }
                else
                {
                    // Example: in "Docs and Docs" with the link stored at 9, the first hit at 0
                    // gives 0, which is not 9, so the search resumes at 4 with posOffset 4. The
                    // next hit is at 5 in the remainder, 5 + 4 = 9, and posIndex is 4 + 5 = 9.
                    int newstartPos = startPos + match.Index + hyperLinkData.Label.Length;
                    posOffset += match.Index + hyperLinkData.Label.Length;
                    etf = MatchHyperlink(runIndex, text, hyperLinkData, newstartPos, posOffset, out posIndex);
                }
            }
            else
            {
                // No occurrence: an empty string is returned, and the caller skips the entry.
                posIndex = startPos;
            }

            return etf;
        }

        /// <summary>
        /// Returns the run of characters above space around the caret, together with its start
        /// pointer, and treats spaces, tabs, line breaks and other characters at or below space as
        /// separators. Characters above 255 count as 255, so they are word characters. The four
        /// cases are: caret inside a word, at its start, at its end, or between separators.
        /// </summary>
        private string GetTextOnCursorPosition(out TextPointer wordStartPostion)
        {
            string actionText = string.Empty;

            //ermittele die Cursor Position im aktuellen Text
            TextRange trDocument = new TextRange(this.Document.ContentStart, this.Document.ContentEnd);
            TextPointer documentStart = this.Document.ContentStart;

            TextPointer position = this.CaretPosition;
            // caretPos indexes trDocument.Text, so a character must exist at the caret for the
            // ElementAt call below.
            int caretPos = new TextRange(documentStart, position).Text.Length;

            char cAfterPos = trDocument.Text.ElementAt(caretPos);
            // At the document start, the character before the caret counts as a line break, so a
            // word there is treated as starting at the caret.
            char cBeforePos = '\n';


            if (caretPos > 0)
            {
                cBeforePos = trDocument.Text.ElementAt(caretPos - 1);
            }

            // Ascii-Wert für ein Leerzeichen
            byte asciiSpace = 32;
            byte asciiBefore = ToAsciiByte(cBeforePos);
            byte asciiAfter = ToAsciiByte(cAfterPos);

            // Wort in Mitte
            if ((asciiBefore > asciiSpace) && (asciiAfter > asciiSpace))
            {
                // Example: in "go home" with the caret between "h" and "o" (index 4), the back
                // scan stops on the space at 2 and the forward scan on the first separator after
                // "e" at 7. The start then moves up to 3, and the result is "home", starting one
                // symbol back from the caret.
                int searchBeginPosition = caretPos;
                byte ascii = asciiAfter;
                bool fail = false;

                // Reaching index 0 sets fail, so the start is not moved past a word character at
                // index 0.
                while (ascii > asciiSpace)
                {
                    if (searchBeginPosition == 0)
                    {
                        fail = true;
                        break;
                    }
                    ascii = ToAsciiByte(trDocument.Text.ElementAt(--searchBeginPosition));
                }

                int endPos = caretPos;

                ascii = asciiAfter;
                // The forward scans have no end check and rely on a separator following the word.
                while (ascii > asciiSpace)
                {
                    ascii = ToAsciiByte(trDocument.Text.ElementAt(++endPos));
                }

                if (!fail)
                {
                    searchBeginPosition++;
                }

                // The character difference is used as a symbol offset from the caret, which
                // presumes the word lies within one run.
                int offset = searchBeginPosition - caretPos;
                wordStartPostion = position.GetPositionAtOffset(offset);

                actionText = trDocument.Text.Substring(searchBeginPosition, endPos - searchBeginPosition);
            }

            // Wort am Ende oder am Anfang
            else if ((asciiBefore <= asciiSpace) && (asciiAfter > asciiSpace))
            {
                // The word starts at the caret, so only the forward scan is needed.
                wordStartPostion = position;
                int endPos = caretPos;
                byte ascii = asciiAfter;

                while (ascii > asciiSpace)
                {

                    ascii = ToAsciiByte(trDocument.Text.ElementAt(++endPos));
                }

                actionText = trDocument.Text.Substring(caretPos, endPos - caretPos);
            }
            else if ((asciiBefore > asciiSpace) && (asciiAfter <= asciiSpace))
            {
                // The word ends at the caret: the scan goes back from the character before it, and
                // at index 0 the start stays 0 without stepping forward.
                int searchBeginPosition = caretPos - 1;
                byte ascii = asciiBefore;

                while (ascii > asciiSpace)
                {
                    if (searchBeginPosition == 0)
                    {
                        break;
                    }
                    ascii = ToAsciiByte(trDocument.Text.ElementAt(--searchBeginPosition));
                }

                if (searchBeginPosition > 0)
                {
                    searchBeginPosition++;
                }

                int offset = searchBeginPosition - caretPos;
                wordStartPostion = position.GetPositionAtOffset(offset);
                actionText = trDocument.Text.Substring(searchBeginPosition, caretPos - searchBeginPosition);
            }
            else
            {
                // Between separators: the text is empty and the start is the caret.
                wordStartPostion = position;
            }

            return actionText;
        }

        /// <summary>
        /// Both label and index must match, so links with the same label are told apart by
        /// position; returns null when nothing matches.
        /// </summary>
        private HyperLinkdData findHyperLinkDataItem(string linkLabel, int posInText)
        {
            Predicate<HyperLinkdData> searchHandler = delegate (HyperLinkdData x) { return x.Label == linkLabel && x.HyperLinkIndex == posInText; };
            return _presentHyperlinks.Find(searchHandler);
        }

        /// <summary>
        /// Counts stored plain links; DetectURLs compares this against
        /// numberOfFoundLinksWithoutLabel.
        /// </summary>
        private int CountHyperlinksWithoutlabel()
        {
            return _presentHyperlinks.Where(x => x.IsWithLabel == false).Count();
        }

        /// <summary>
        /// Clamps the code to 0..255 rather than wrapping, so U+0105 (261) maps to 255, a word
        /// character, and not to 5.
        /// </summary>
        private static byte ToAsciiByte(char c)
        {
            return (byte)Math.Min((int)c, 255);
        }

        /// <summary>
        /// Binds five link properties to this control's Hyperlink* properties with this control as
        /// source, so later changes to those properties restyle links already placed. Applied only
        /// when UseHyperlinkStyleProperties was true at detection.
        /// </summary>
        private void SetHyperlinkBindings(LanreLixHyperlink link)
        {

            Binding foregroundColorBinding = new Binding();
            foregroundColorBinding.Source = this;
            foregroundColorBinding.Path = new PropertyPath("HyperlinkForegroundColor");
            BindingOperations.SetBinding(link, LanreLixHyperlink.ForegroundColorProperty, foregroundColorBinding);

            Binding pressedForegroundColorBinding = new Binding();
            pressedForegroundColorBinding.Source = this;
            pressedForegroundColorBinding.Path = new PropertyPath("HyperlinkPressedForegroundColor");
            BindingOperations.SetBinding(link, LanreLixHyperlink.PressedForegroundColorProperty, pressedForegroundColorBinding);

            Binding mouseOverForegroundColorBinding = new Binding();
            mouseOverForegroundColorBinding.Source = this;
            mouseOverForegroundColorBinding.Path = new PropertyPath("HyperlinkMouseOverForegroundColor");
            BindingOperations.SetBinding(link, LanreLixHyperlink.MouseOverForegroundColorProperty, mouseOverForegroundColorBinding);

            Binding textDecorationsBinding = new Binding();
            textDecorationsBinding.Source = this;
            textDecorationsBinding.Path = new PropertyPath("HyperlinkTextDecorations");
            BindingOperations.SetBinding(link, Inline.TextDecorationsProperty, textDecorationsBinding);

            Binding fontWeightBinding = new Binding();
            fontWeightBinding.Source = this;
            fontWeightBinding.Path = new PropertyPath("HyperlinkFontWeight");
            BindingOperations.SetBinding(link, TextElement.FontWeightProperty, fontWeightBinding);
        }
        #endregion
    }
}
