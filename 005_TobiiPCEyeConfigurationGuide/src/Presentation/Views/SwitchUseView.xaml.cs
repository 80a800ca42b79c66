using System.Windows.Controls;
using Tobii.PCEye.ConfigurationGuide.Common;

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
