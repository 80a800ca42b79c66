/*
 * Code-behind for a XAML user control with no logic of its own beyond loading its markup.
 */
using System.Windows.Controls;
using Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views.GuideViews
{
    /// <summary>
    /// Interaction logic for RegistrationView.xaml
    /// </summary>
    public partial class RegistrationView : UserControl
    {
        public RegistrationView()
        {
            // InitializeComponent builds the visual tree declared in XAML and connects its named
            // fields.
            this.InitializeComponent();
        }
    }
}
