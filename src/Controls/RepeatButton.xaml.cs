/*
 * Extends the WPF repeat button, which keeps raising Click while held. It adds an image source
 * string and five brush properties named for the mouse-over and pressed states. The base type is
 * written in full because this class reuses the name RepeatButton. The class has no logic of its
 * own; it only loads its XAML part and stores these values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Norremex.Controls
{
    /// <summary>
    /// RepeatButton.xaml 的互動邏輯
    /// </summary>
    public partial class RepeatButton: System.Windows.Controls.Primitives.RepeatButton
    {
        public RepeatButton()
        {
            InitializeComponent();
        }
        #region Properties
        /// <summary>
        /// Registered with no metadata, so it reads as null until a value is set.
        /// </summary>
        public static readonly DependencyProperty ImageBrushSourceProperty =
            DependencyProperty.Register("ImageBrushSource",
            typeof(String),
            typeof(RepeatButton));

        /// <summary>
        /// Like the other brushes here, it has no default brush and no change callback; an unset
        /// value reads as null.
        /// </summary>
        public static readonly DependencyProperty MouseOverForegroundProperty =
            DependencyProperty.Register("MouseOverForeground",
            typeof(Brush),
            typeof(RepeatButton));

        public static readonly DependencyProperty MouseOverBackgroundProperty =
            DependencyProperty.Register("MouseOverBackground",
            typeof(Brush),
            typeof(RepeatButton));

        public static readonly DependencyProperty PressedBorderBrushProperty =
            DependencyProperty.Register("PressedBorderBrush",
            typeof(Brush),
            typeof(RepeatButton));

        public static readonly DependencyProperty PressedBackgroundProperty =
            DependencyProperty.Register("PressedBackground",
            typeof(Brush),
            typeof(RepeatButton));

        public static readonly DependencyProperty PressedBorderShadowProperty =
            DependencyProperty.Register("PressedBorderShadow",
            typeof(Brush),
            typeof(RepeatButton));


        /// <summary>
        /// The wrappers only forward to GetValue and SetValue; bindings and styles set the
        /// registered properties directly and bypass these accessors.
        /// </summary>
        public string ImageBrushSource
        {
            get { return (string)GetValue(ImageBrushSourceProperty); }
            set { SetValue(ImageBrushSourceProperty, value); }
        }

        public Brush MouseOverForeground
        {
            get { return (Brush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
        }

        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        public Brush PressedBorderBrush
        {
            get { return (Brush)GetValue(PressedBorderBrushProperty); }
            set { SetValue(PressedBorderBrushProperty, value); }
        }

        public Brush PressedBackground
        {
            get { return (Brush)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        public Brush PressedBorderShadow
        {
            get { return (Brush)GetValue(PressedBorderShadowProperty); }
            set { SetValue(PressedBorderShadowProperty, value); }
        }
        #endregion
    }
}
