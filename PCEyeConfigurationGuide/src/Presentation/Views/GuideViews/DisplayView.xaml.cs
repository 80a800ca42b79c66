/*
 * Code-behind for a XAML user control that adds no logic; its constructor only builds the visual
 * tree.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views.GuideViews
{
    /// <summary>
    /// Interaction logic for DisplayView.xaml
    /// </summary>
    public partial class DisplayView : UserControl
    {
        public DisplayView()
        {
            // InitializeComponent must run first, since it creates every element that the markup
            // declares for this control.
            this.InitializeComponent();
        }
    }
}
