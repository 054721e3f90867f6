/*
 * A label that works out whether Value lies inside the range set by MinSetValue and MaxSetValue
 * and publishes the answer as OnSetted. The constructor binds these inputs and ComparedMode to
 * OnSetted through a private multi-value converter, so a change to any of them re-evaluates the
 * flag. ComparedMode picks which end of the range is inclusive. The remaining properties hold
 * content, brushes, a corner radius and a source string that this class never reads itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.ComponentModel;
using System.Globalization;

namespace Norremex.Controls
{
    /// <summary>
    /// FlagLabel.xaml 的互動邏輯
    /// </summary>
    public partial class FlagLabel : Label
    {
        public FlagLabel()
        {
            InitializeComponent();
            //MultiBinding列舉
            MultiBinding bindingAfterChecked = new MultiBinding();
            // Order matters: the converter reads Value, MinSetValue, MaxSetValue and ComparedMode
            // by position, 0 to 3.
            bindingAfterChecked.Bindings.Add(new Binding("Value") { Source = this });
            bindingAfterChecked.Bindings.Add(new Binding("MinSetValue") { Source = this });
            bindingAfterChecked.Bindings.Add(new Binding("MaxSetValue") { Source = this });
            bindingAfterChecked.Bindings.Add(new Binding("ComparedMode") { Source = this });

            bindingAfterChecked.Converter = new ComparedConverter();

            // Setting OnSetted directly later replaces this binding, after which the flag no
            // longer follows Value.
            this.SetBinding(OnSettedProperty, bindingAfterChecked);
        }

        /// <summary>
        /// Defaults to 1, the comparison that excludes the minimum and includes the maximum.
        /// </summary>
        public static readonly DependencyProperty ComparedModeProperty =
            DependencyProperty.Register("ComparedMode",
            typeof(int),
            typeof(FlagLabel),
            new PropertyMetadata(1));

        /// <summary>
        /// Written by the constructor's binding rather than by callers.
        /// </summary>
        public static readonly DependencyProperty OnSettedProperty =
            DependencyProperty.Register("OnSetted",
            typeof(bool),
            typeof(FlagLabel),
            new PropertyMetadata(true));

        public static readonly DependencyProperty SourceProperty =
          DependencyProperty.Register("Source",
          typeof(string),
          typeof(FlagLabel),
          new PropertyMetadata(""));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value",
            typeof(double),
            typeof(FlagLabel),
            new PropertyMetadata(0.0));

        /// <summary>
        /// The bounds default to the full double range, so with no limits set any finite Value
        /// except one endpoint counts as in range; NaN never does.
        /// </summary>
        public static readonly DependencyProperty MinSetValueProperty =
            DependencyProperty.Register("MinSetValue",
            typeof(double),
            typeof(FlagLabel),
            new PropertyMetadata(Double.MinValue));
        public static readonly DependencyProperty MaxSetValueProperty =
            DependencyProperty.Register("MaxSetValue",
            typeof(double),
            typeof(FlagLabel),
            new PropertyMetadata(Double.MaxValue));

        /// <summary>
        /// Nothing in this class reads the OnSet, CornerRadius or Source properties; they only
        /// store values set on the control.
        /// </summary>
        public static readonly DependencyProperty OnSetContentProperty =
            DependencyProperty.Register("OnSetContent",
            typeof(Object),
            typeof(FlagLabel));

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius",
            typeof(int),
            typeof(FlagLabel));

        public static readonly DependencyProperty OnSetForegroundProperty =
            DependencyProperty.Register("OnSetForeground",
            typeof(Brush),
            typeof(FlagLabel),
            new PropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty OnSetBackgroundProperty =
            DependencyProperty.Register("OnSetBackground",
            typeof(Brush),
            typeof(FlagLabel),
            new PropertyMetadata(Brushes.Transparent));

        public int ComparedMode
        {
            get { return (int)GetValue(ComparedModeProperty); }
            set { SetValue(ComparedModeProperty, value); }
        }

        public bool OnSetted
        {
            get { return (bool)GetValue(OnSettedProperty); }
            set { SetValue(OnSettedProperty, value); }
        }

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// DefaultValue only informs designers; the effective default is the 0.0 in the
        /// registration metadata.
        /// </summary>
        [DefaultValue(0)]
        [CategoryAttribute("輸入設置"), DescriptionAttribute("數值")]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double MinSetValue
        {
            get { return (double)GetValue(MinSetValueProperty); }
            set { SetValue(MinSetValueProperty, value); }
        }

        public double MaxSetValue
        {
            get { return (double)GetValue(MaxSetValueProperty); }
            set { SetValue(MaxSetValueProperty, value); }
        }

        public object OnSetContent
        {
            get { return GetValue(OnSetContentProperty); }
            set { SetValue(OnSetContentProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Brush OnSetForeground
        {
            get { return (Brush)GetValue(OnSetForegroundProperty); }
            set { SetValue(OnSetForegroundProperty, value); }
        }

        public Brush OnSetBackground
        {
            get { return (Brush)GetValue(OnSetBackgroundProperty); }
            set { SetValue(OnSetBackgroundProperty, value); }
        }

        class ComparedConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // If any of the first three values is not a double, the error is logged and the
                // flag is false.
                if (!(values[0] is double && values[1] is double && values[2] is double))
                {
                    Log.ToConsole(LogMsgType.Error, "Norremex.Controls.FlagLabel.ComparedConverter: Error values type");
                    return false;
                }
                // Mode 0 includes the minimum and excludes the maximum; any other mode excludes
                // the minimum and includes the maximum. With bounds 10 and 20, Value 10 gives true
                // only in mode 0, and Value 20 gives true only in the other modes.
                int mode = (int)values[3];

                if (mode == 0)
                    return (((double)values[0]) >= ((double)values[1]) && ((double)values[0]) < ((double)values[2]));
                return (((double)values[0]) > ((double)values[1]) && ((double)values[0]) <= ((double)values[2]));
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // Returns fixed values instead of recovering the inputs from the flag.
                return new object[] { 0.0, -1.0, -1.0 };
            }
        }
    }
}
