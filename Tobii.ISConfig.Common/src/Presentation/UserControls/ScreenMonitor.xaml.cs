/*
 * Shows one display as a thumbnail. It takes a screenshot of the assigned Screen, exposes it
 * through the bindable MonitorImage, sizes itself to the screen's aspect ratio and can wash out
 * non-primary displays. Each settable property redraws only on a real change, and the control is
 * its own DataContext, so its bindings read these properties. DrawScreen reads the screen's
 * bounds, so Screen is expected to be assigned before the other properties, as the list controls
 * do in their initializers.
 */
namespace Tobii.ISConfig.Common.Presentation.UserControls
{
    #region using...

    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;

    using Color = System.Windows.Media.Color;
    using Screen = System.Windows.Forms.Screen;
    using Rectangle = System.Windows.Shapes.Rectangle;
    using System.ComponentModel;
    using Tobii.ISConfig.Common.Utilities;

    #endregion using...

    public partial class ScreenMonitor : UserControl, INotifyPropertyChanged
    {
        #region EyeTrackerShowMode

        public enum EyeTrackerShowModes
        {
            NeverShow = 0,
            ShowForPrimary,
            ShowForSelected    
        };
        #endregion EyeTrackerShowMode

        #region members...

        private Screen _screen;
        private bool _fadeNonPrimary;
        private EyeTrackerShowModes _eyeTrackerShowMode;
        private bool _selected;

        #endregion members...

        #region construction

        public ScreenMonitor()
        {
            // Set before InitializeComponent so that bindings created while the markup loads
            // resolve against this control.
            DataContext = this;
            InitializeComponent();
        }

        #endregion construction

        #region properties

        public EyeTrackerShowModes EyeTrackerShowMode
        {
            get { return _eyeTrackerShowMode; }
            set
            {
                if (value == _eyeTrackerShowMode)
                    return;
                _eyeTrackerShowMode = value;
                DrawScreen();
            }
        }
  
        public bool FadeNonPrimary
        {
            get { return _fadeNonPrimary; }
            set
            {
                if (value == _fadeNonPrimary)
                    return;
                _fadeNonPrimary = value;
                DrawScreen();
            }
        }


        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (value == _selected)
                    return;
                _selected = value;
                DrawScreen();
            }
        }


        public Screen Screen
        {
            get { return _screen; }
            set
            {
                if (value == _screen)
                    return;
                _screen = value;
                DrawScreen();
            }
        }

        private BitmapSource _monitorImage;
        public BitmapSource MonitorImage
        {
            get { return _monitorImage; }
            set
            {
                // There is no equality check, so every assignment raises PropertyChanged and each
                // redraw refreshes bound images.
                _monitorImage = value;
                OnPropertyChanged("MonitorImage");
            }
        }
        #endregion properties

        public void Refresh()
        {
            DrawScreen();
        }

        private void DrawScreen()
        {
            MonitorImage = ScreenShotUtils.GetScreenShot(_screen);
            // Width-to-height ratio of the screen; for example, 1920x1080 gives about 1.78.
            double screenFraction = (double)_screen.Bounds.Width / _screen.Bounds.Height;

            // 24 units of the control's height are excluded and 30 are added to the width. With
            // Height 124 and that screen, the image area is 100 high and Width becomes 30 + 178 ≈
            // 208. If Height is unset (NaN), Width becomes NaN, which WPF treats as automatic.
            double height = Height - 24;
            Width = 30 + height * screenFraction;

            // When fading is on, non-primary screens get a half-transparent white overlay (alpha
            // 128 of 255) on ScreenFilter.
            if (_fadeNonPrimary && !_screen.Primary)
            {
                var mask = new SolidColorBrush();
                mask.Color = Color.FromArgb(128, 255, 255, 255);
                ScreenFilter.Fill = mask;
            }
        }


        /// <summary>
        /// PropertyChanged eventhandler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Eventhandler for PropertyChanged events.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot lead to a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            {
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
