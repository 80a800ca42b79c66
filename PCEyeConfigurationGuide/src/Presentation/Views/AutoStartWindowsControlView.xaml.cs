/*
 * Code-behind for the auto-start view; its constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views
{
    /// <summary>
    /// Interaction logic for AutoStartWindowsControlView.xaml
    /// </summary>
    public partial class AutoStartWindowsControlView
    {
        public AutoStartWindowsControlView()
        {
            this.InitializeComponent();
        }
    }
}
