/*
 * Subclasses the WPF ScrollBar and adds no behavior beyond loading its XAML part through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Norremex.Controls
{
    /// <summary>
    /// ScrollBar.xaml 的互動邏輯
    /// </summary>
    public partial class ScrollBar: System.Windows.Controls.Primitives.ScrollBar
    {
        public ScrollBar()
        {
            InitializeComponent();
        }
    }
}
