/*
 * Code-behind for the main window: its constructor calls BindingErrorTraceListener.SetTrace and
 * then loads the window's XAML content.
 */
namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views
{
    using System.Windows;
    using ISConfig.Common.Utilities;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            BindingErrorTraceListener.SetTrace();
            this.InitializeComponent();
        }
    }
}
