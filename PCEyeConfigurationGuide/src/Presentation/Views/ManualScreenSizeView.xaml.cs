/*
 * Once the control is laid out, it measures the on-screen extent of a diagonal line from its
 * markup. It hands the vertical and horizontal pixel lengths to the ManualScreenSizeViewModel in
 * its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.Views
{
    /// <summary>
    /// Interaction logic for ManualScreenSizeView.xaml
    /// </summary>
    public partial class ManualScreenSizeView : UserControl
    {
        public ManualScreenSizeView()
        {
            this.InitializeComponent();

            // Measuring waits for Loaded because PointToScreen only works once the canvas is
            // attached to a window.
            this.Loaded += ViewLoaded;
        }

        private void ViewLoaded(object sender, RoutedEventArgs e)
        {
            var diagonalStartPoint = this.FirstCanvas.PointToScreen(new System.Windows.Point(this.DiagonalLine.X1, this.DiagonalLine.Y1));

            var diagonalEndPoint = this.FirstCanvas.PointToScreen(new System.Windows.Point(this.DiagonalLine.X2, this.DiagonalLine.Y2));

            // PointToScreen gives device pixels, so display scaling is included; a line from
            // (10,20) to (110,80) unscaled yields 60 vertical, 100 horizontal.
            ViewModel.ReferenceVerticalLineLengthInPixels = diagonalEndPoint.Y - diagonalStartPoint.Y;

            ViewModel.ReferenceHorizontalLineLengthInPixels = diagonalEndPoint.X - diagonalStartPoint.X;
        }
        
        /// <summary>
        /// Null when DataContext is unset or another type; ViewLoaded uses it unchecked, so the
        /// view model must be set before Loaded.
        /// </summary>
        private ManualScreenSizeViewModel ViewModel
        {
            get
            {
                return this.DataContext as ManualScreenSizeViewModel;
            }
        }
    }
}
