using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.OrderSearchBox
{
    /// <summary>
    /// Class for the OrderSearchBox control
    /// </summary>
    public class OrderSearchBox : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="OrderSearchBox"/> class.
        /// </summary>
        static OrderSearchBox()
        {
            // The event and properties are registered here, before the style key override. The
            // fields carry no initializers, so they must be assigned before any instance exists.
            SearchClickedEvent = EventManager.RegisterRoutedEvent(
                "SearchClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OrderSearchBox));

            // SearchString binds two-way by default, so typed text reaches the source without
            // Mode=TwoWay. Its default is an empty string, not null.
            SearchStringProperty =
              DependencyProperty.Register("SearchString", typeof(string), typeof(OrderSearchBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            SearchCommandProperty =
               DependencyProperty.Register("SearchCommand", typeof(ICommand), typeof(OrderSearchBox));

            ResetCommandProperty =
                DependencyProperty.Register("ResetCommand", typeof(ICommand), typeof(OrderSearchBox));

            // CommandParameter is what SearchCommand receives on Execute. CanExecute is called
            // with fixed strings instead.
            CommandParameterProperty =
               DependencyProperty.Register("CommandParameter", typeof(string), typeof(OrderSearchBox));

            // Tells WPF to use this type's own default style, which supplies the named template
            // parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrderSearchBox), new FrameworkPropertyMetadata(typeof(OrderSearchBox)));
        }

        /// <summary>
        /// Search clicked Event
        /// </summary>
        public static readonly RoutedEvent SearchClickedEvent;

        /// <summary>
        /// The SearchString Dependency Property
        /// </summary>
        public static readonly DependencyProperty SearchStringProperty;

        /// <summary>
        /// The SearchCommand property
        /// </summary>
        public static readonly DependencyProperty SearchCommandProperty;

        /// <summary>
        /// The reset command property
        /// </summary>
        public static readonly DependencyProperty ResetCommandProperty;

        /// <summary>
        /// The CommandParameterProperty
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty;

        // Text search within the text inputed parent control
        private TextBox _txtSearchString = null;

        // Search button
        private Button _btnSearch = null;

        // Reset button
        private Button _btnReset = null;

        /// <summary>
        /// Gets or sets the SearchString property
        /// </summary>
        public string SearchString
        {
            get
            {
                return (string)GetValue(SearchStringProperty);
            }

            set
            {
                SetValue(SearchStringProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the SearchCommand property
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)GetValue(SearchCommandProperty);
            }

            set
            {
                SetValue(SearchCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the ResetCommand property
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return (ICommand)GetValue(ResetCommandProperty);
            }

            set
            {
                SetValue(ResetCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the CommandParameter
        /// </summary>
        public string CommandParameter
        {
            get
            {
                return (string)GetValue(CommandParameterProperty);
            }

            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        /// <summary>
        /// Template parts are wired only if SearchCommand is already set when the template is
        /// applied. A command assigned later gets no handlers here.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (this.Template != null && this.SearchCommand != null)
            {
                // Parts are found by name, and each missing part is skipped on its own.
                this._txtSearchString = this.Template.FindName("TXT_SEARCH_STRING", this) as TextBox;
                this._btnSearch = this.Template.FindName("BTN_SEARCH", this) as Button;
                this._btnReset = this.Template.FindName("BTN_RESET", this) as Button;

                if (this._btnSearch != null)
                {
                    this._btnSearch.Click += new RoutedEventHandler(this.btnSearch_Click);
                    // CanExecute gets the fixed strings "Search" and "Reset", not
                    // CommandParameter, so the command must tell the two apart.
                    this._btnSearch.IsEnabled = this.SearchCommand.CanExecute("Search");
                }

                if (this._btnReset != null)
                {
                    this._btnReset.Click += new RoutedEventHandler(this.btnReset_Click);
                    // The reset button's enabled state comes from SearchCommand with "Reset".
                    this._btnReset.IsEnabled = this.SearchCommand.CanExecute("Reset");
                }

                if (this._txtSearchString != null)
                    this._txtSearchString.TextChanged += new TextChangedEventHandler(this.txtSearchString_TextChanged);
            }
        }

        /// <summary>
        /// Handles the Click event of the BTN_SEARCH control.
        /// Execute the search operation
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Only CommandParameter is passed. The search text reaches the source through the
            // SearchString binding.
            this.SearchCommand.Execute(this.CommandParameter);
        }

        /// <summary>
        /// Handles the Click event of the BTN_RESET control.
        /// Execute the reset operation
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Reset only clears the text and runs no command. The resulting TextChanged then
            // refreshes both buttons.
            this._txtSearchString.Text = string.Empty;
        }

        /// <summary>
        /// Handles the TextChanged event of the TXT_SEARCH_STRING control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void txtSearchString_TextChanged(object sender, RoutedEventArgs e)
        {
            // Enabled state is re-evaluated on every text change, since CanExecuteChanged is not
            // observed here.
            this._btnSearch.IsEnabled = this.SearchCommand.CanExecute("Search");
            this._btnReset.IsEnabled = this.SearchCommand.CanExecute("Reset");
        }
    }
}
