/*
 * Runs the "_canvasAnimation" storyboard on _canvas while the control is visible and removes it
 * when hidden, driven entirely by IsVisibleChanged.
 */
namespace Tobii.ISConfig.Common.Presentation.UserControls
{
    #region using...
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using Color = System.Windows.Media.Color;

    #endregion using...

    /// <summary>
    /// Interaction logic for Spinner.xaml
    /// </summary>
    public partial class Spinner : UserControl
    {
        private Storyboard _storyboard;

        public Spinner()
        {
            InitializeComponent();
            IsVisibleChanged += OnVisibleChanged;
        }

        private void OnVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                StartAnimation();
            }
            else
            {
                StopAnimation();
            }
        }

        private void StartAnimation()
        {
            _storyboard = (Storyboard)FindResource("_canvasAnimation");
            // Begun as controllable (true) so that Remove in StopAnimation can stop it. IsVisible
            // starts false, so StartAnimation always runs before any StopAnimation.
            _storyboard.Begin(_canvas, true);
        }

        private void StopAnimation()
        {
            _storyboard.Remove(_canvas);
        }
    }
}
