/*
 * Code-behind adding no behaviour; the constructor just builds the control from its XAML markup.
 */
using System.Windows.Controls;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views
{
    /// <summary>
    /// Interaction logic for NotificationView.xaml
    /// </summary>
    public partial class NotificationView : UserControl
    {
        public NotificationView()
        {
            this.InitializeComponent();
        }
    }
}
