/*
 * Code-behind for the main window; GuideModule assigns its data context after construction.
 */
using System.Windows;
using System.Windows.Controls;
using Tobii.PCEye.InstallationGuide.Presentation.ViewModels.GuideViewModels;
using Tobii.ISConfig.Common.Utilities;
using UserControl = System.Windows.Controls.UserControl;


namespace Tobii.PCEye.InstallationGuide.Presentation.Views
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			// SetTrace runs before InitializeComponent, so whatever it configures is in place
			// before the XAML's bindings are created.
			BindingErrorTraceListener.SetTrace();
			InitializeComponent();
        }
	}
}
