/*
 * Code-behind with no logic; its constructor only loads the control's XAML-defined content.
 */
using System.Windows.Controls;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views
{
    /// <summary>
    /// Interaction logic for SwitchUseView.xaml
    /// </summary>
    public partial class SwitchUseView : UserControl
    {
        public SwitchUseView()
        {
            this.InitializeComponent();
        }
    }
}
