/*
 * Code-behind for a XAML user control holding no behaviour beyond what its markup defines.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views.GuideViews
{
    /// <summary>
    /// Interaction logic for FinishView.xaml
    /// </summary>
    public partial class FinishView : UserControl
    {
        public FinishView()
        {
            // InitializeComponent loads the compiled XAML; without it none of the named elements
            // or bindings would exist.
            this.InitializeComponent();
        }
    }
}
