/*
 * Code-behind for the license page view, loading only its XAML layout.
 */
using System.Windows.Controls;

namespace Tobii.PCEye.InstallationGuide.Presentation.Views.GuideViews
{
    public partial class LicenseView : UserControl
    {
        public LicenseView()
        {
            InitializeComponent();
        }
    }
}
