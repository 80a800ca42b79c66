/*
 * Code-behind for a XAML user control with no behaviour of its own; all it does is build its
 * markup.
 */
using System.Windows.Automation;
using System.Windows.Controls;
using Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views.GuideViews
{
    /// <summary>
    /// Interaction logic for CalibrationView.xaml
    /// </summary>
    public partial class CalibrationView : UserControl
    {
        public CalibrationView()
        {
            // InitializeComponent loads the compiled XAML and binds named elements; skipping it
            // leaves the control empty.
            this.InitializeComponent();
        }
    }
}
