/*
 * Code-behind for the configuration page view; the constructor only loads its XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Tobii.PCEye.InstallationGuide.Presentation.Views.GuideViews
{
    /// <summary>
    /// Interaction logic for ConfigurationView.xaml
    /// </summary>
    public partial class ConfigurationView : UserControl
    {
        public ConfigurationView()
        {
            InitializeComponent();
        }
    }
}
