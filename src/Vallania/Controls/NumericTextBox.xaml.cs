using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Threading;

namespace Vallania.Controls
{
    public class NumericTextBox : TextBox
    {
        private enum ErrorTypes
        {
            OK,
            ALPHABET,
            NOT_IN_RANGE
        };

        private Regex m_RegexSupported = null;
        private int m_SelectedCharacters = 0;
        private ToolTip m_ToolTip = null;
        private Timer m_toolTipClosingTimer = null;

        /* DEPENDENCY PROPERTIES */
        public static DependencyProperty AllowBlankProperty = DependencyProperty.Register("AllowBlank", typeof(bool), typeof(NumericTextBox),
                                                                        new PropertyMetadata(false));

        public static DependencyProperty DefaultValueProperty = DependencyProperty.Register("DefaultValue", typeof(double?), typeof(NumericTextBox),
                                                                        new PropertyMetadata(null));

        public static DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double?), typeof(NumericTextBox),
                                                                        new PropertyMetadata(9999D));

        public static DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double?), typeof(NumericTextBox),
                                                                        new PropertyMetadata(0D));

        public static DependencyProperty ShowErrorPopupProperty = DependencyProperty.Register("ShowErrorPopup", typeof(bool), typeof(NumericTextBox),
                                                                        new PropertyMetadata(true));

        public static DependencyProperty SupportedCharactersProperty = DependencyProperty.Register("SupportedCharacters", typeof(string), typeof(NumericTextBox),
                                                                        new PropertyMetadata(@"^\d*$", RegexChangedCallback));
        /* END DEPENDENCY PROPERTIES */

        private string m_CurrText = String.Empty;

        /// <summary>
        /// Gets or sets if blank text is allowed in this NumericTextBox. Default is false
        /// </summary>
        public bool AllowBlank
        {
            get { return (bool)GetValue(AllowBlankProperty); }
            set { SetValue(AllowBlankProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default value to use when the AllowBlank is false and the user causes
        /// this NumericTextBox to be empty.  Default is the Minimum value of the NumericTextBox.
        /// </summary>
        public double? DefaultValue
        {
            get { return (double?)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum value that can be inputted
        /// </summary>
        public double? MaxValue
        {
            get { return (double?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum value that can be inputted
        /// </summary>
        public double? MinValue
        {
            get { return (double?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets if error popups should be shown
        /// </summary>
        public bool ShowErrorPopup
        {
            get { return (bool)GetValue(ShowErrorPopupProperty); }
            set { SetValue(ShowErrorPopupProperty, value); }
        }

        /// <summary>
        /// Gets or sets the regex that defines all text supported by this NumericTextBox.
        /// </summary>
        public string SupportedCharacters
        {
            get { return (string)GetValue(SupportedCharactersProperty); }
            set { SetValue(SupportedCharactersProperty, value); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NumericTextBox()
        {
            var uri = new Uri("/CustomControls;component/Themes/Generic.xaml", UriKind.Relative);
            Resources = new ResourceDictionary { Source = uri };

            m_ToolTip = new ToolTip();
            m_ToolTip.Style = Resources["DataErrorToolTipStyle"] as Style;
            m_ToolTip.PlacementTarget = this;
            this.ToolTip = m_ToolTip;
            ToolTipService.SetIsEnabled(this, false);

            m_toolTipClosingTimer = new Timer(new TimerCallback(ToolTipClosingCallBack));
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~NumericTextBox()
        {
            m_toolTipClosingTimer.Dispose();
        }

        /// <summary>
        /// When NumericTextBox has gained focus, selects all text within it
        /// </summary>
        /// <param name="e">RoutedEventArgs</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            SelectAll();
        }

        /// <summary>
        /// Called anytime the user types in the NumericTextBox.  This function
        /// does validation on the data being inputted.
        /// </summary>
        /// <param name="e">TextChangedEventArgs</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            //default value is the minimum value
            if (DefaultValue == null)
            {
                DefaultValue = MinValue;
            }

            // create regex object if we don't already have one
            if (m_RegexSupported == null)
            {
                m_RegexSupported = new Regex(SupportedCharacters);
            }

            ErrorTypes errorType = ValidateText(Text);

            switch (errorType)
            {
                case ErrorTypes.OK:
                    if (ShowErrorPopup)
                    {
                        m_ToolTip.StaysOpen = true;
                        m_ToolTip.IsOpen = false;
                    }

                    //save the current text of this NumericTextBox
                    m_CurrText = Text;
                    break;
                default:
                    Text = m_CurrText;
                    Select(m_CurrText.Length - m_SelectedCharacters, m_SelectedCharacters);
                    m_SelectedCharacters = 0;

                    if (errorType == ErrorTypes.ALPHABET)
                    {
                        if (ShowErrorPopup)
                        {
                            BringIntoView();
                            m_ToolTip.PlacementTarget = this;
                            m_ToolTip.IsOpen = true;
                            m_ToolTip.StaysOpen = false;

                            //close the toolTip in 10 seconds
                            m_toolTipClosingTimer.Change(10000, Timeout.Infinite);
                        }
                    }
                    break;
            }

            // Update the model
            BindingExpression be = BindingOperations.GetBindingExpression(this, NumericTextBox.TextProperty);
            if (be != null)
            {
                be.UpdateSource();
            }
        }

        private static void RegexChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            NumericTextBox me = (dependencyObject as NumericTextBox);
            if (me != null)
            {
                me.m_RegexSupported = new Regex(me.SupportedCharacters);
            }
        }

        /// <summary>
        /// CallBack method for the Timer object used to close the Tooltip
        /// </summary>
        private void ToolTipClosingCallBack(object state)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                m_ToolTip.IsOpen = false;
            }));
        }

        /// <summary>
        /// This method calls the proper validation method that checks for alphabet characters
        /// or a number that is either too low or too high.
        /// </summary>
        /// <param name="text">Text to be validated</param>
        /// <returns>OK if the string is valid, otherwise the kind of error found</returns>
        private ErrorTypes ValidateText(string text)
        {
            ErrorTypes result = ErrorTypes.OK;
            m_ToolTip.StaysOpen = false;

            if (!m_RegexSupported.IsMatch(text))
            {
                result = ErrorTypes.ALPHABET;
                m_SelectedCharacters = m_CurrText.Length;
            }
            else if (!AllowBlank && text.Trim().Equals(String.Empty))
            {
                //user left an empty blank so we are going to use the default value
                m_CurrText = DefaultValue.ToString();
                result = ErrorTypes.NOT_IN_RANGE;
            }
            else if (!text.StartsWith("-"))
            {
                result = HandlePositiveNumbers(text);
            }
            else
            {
                result = HandleNegativeNumbers(text);
            }

            return result;
        }

        /// <summary>
        /// Validation for negative numbers.  Checks to see if the number exceeds the Minimum
        /// or Maximum value for this NumericTextBox
        /// </summary>
        /// <param name="text">number to be validated</param>
        /// <returns>OK if the number is within range, otherwise NOT_IN_RANGE</returns>
        private ErrorTypes HandleNegativeNumbers(string text)
        {
            ErrorTypes result = ErrorTypes.OK;

            if (text.Equals("-"))
            {
                m_CurrText = "-1";
                m_SelectedCharacters = 1;
                return ErrorTypes.NOT_IN_RANGE;
            }

            try
            {
                double value = Convert.ToDouble(text);

                if (value < MinValue)
                {
                    result = ErrorTypes.NOT_IN_RANGE;
                    m_CurrText = MinValue.ToString();
                }
                else if (value > MaxValue)
                {
                    result = ErrorTypes.NOT_IN_RANGE;
                    m_CurrText = MaxValue.ToString();
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Validation for positive numbers.  Checks to see if the number exceeds the Minimum
        /// or Maximum value for this NumericTextBox
        /// </summary>
        /// <param name="text">number to be validated</param>
        /// <returns>OK if the number is within range, otherwise NOT_IN_RANGE</returns>
        private ErrorTypes HandlePositiveNumbers(string text)
        {
            ErrorTypes result = ErrorTypes.OK;

            try
            {
                double value = Convert.ToDouble(text);

                if (value < MinValue)
                {
                    result = ErrorTypes.NOT_IN_RANGE;

                    //you can't multiply by zero
                    if (value != 0)
                    {
                        m_SelectedCharacters = 1;
                        while (true)
                        {
                            value *= 10.0;

                            if (value >= MinValue && value <= MaxValue)
                            {
                                m_CurrText = value.ToString();
                                break;
                            }
                            else if (value >= MinValue)
                            {
                                m_CurrText = MinValue.ToString();
                                m_SelectedCharacters = m_CurrText.Length - text.Length;
                                break;
                            }

                            m_SelectedCharacters++;
                        }
                    }
                    else
                    {
                        m_CurrText = MinValue.ToString();
                        m_SelectedCharacters = m_CurrText.Length;
                    }
                }
                else if (value > MaxValue)
                {
                    result = ErrorTypes.NOT_IN_RANGE;

                    m_CurrText = MaxValue.ToString();
                }
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
