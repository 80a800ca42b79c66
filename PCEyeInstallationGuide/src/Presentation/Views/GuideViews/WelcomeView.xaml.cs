/*
 * Code-behind for the welcome page view, loading only its XAML layout.
 */
using System.Windows.Controls;

namespace Tobii.PCEye.InstallationGuide.Presentation.Views.GuideViews
{
    public partial class WelcomeView : UserControl
    {
        public WelcomeView()
        {
            InitializeComponent();
        }
    }
}
