/*
 * Lists the view model's choices as a horizontal row of radio buttons that share its GroupName,
 * and reports each check to the view model through NotifySelectionChanged when the DataContext
 * supports it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Tobii.ISConfig.Common.Presentation.UserControls
{
    public partial class ImageBasedSingleSelectionControl : ItemsControl
    {
        public ImageBasedSingleSelectionControl()
        {
            InitializeComponent();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as IReceiveImageBasedSingleSelectionControlNotifications;
            if (viewModel != null)
            {
                viewModel.NotifySelectionChanged();
            }
        }
    }
}
