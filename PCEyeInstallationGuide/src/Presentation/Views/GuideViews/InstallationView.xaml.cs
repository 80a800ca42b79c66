/*
 * Code-behind for the installation page view; the constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Tobii.PCEye.InstallationGuide.Presentation.Views.GuideViews
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : UserControl
    {
        public InstallationView()
        {
            InitializeComponent();
        }
    }
}
