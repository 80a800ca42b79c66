/*
 * Provides a track-status view that keeps two eye indicators side by side around the control's
 * centre. The control is its own DataContext, so the XAML binds straight to its properties.
 * Positions are computed once in the constructor and again on every SizeChanged, and the position
 * setters raise PropertyChanged so bound elements move.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace Tobii.ISConfig.TecSDK.Common
{
    /// <summary>
    /// Interaction logic for DummyTrackStatus.xaml
    /// </summary>
    public partial class DummyTrackStatus : UserControl, INotifyPropertyChanged
    {
        private const int DefaultIndicatorDiameter = 24;

        /// <summary>
        /// Defaults to a square of DefaultIndicatorDiameter per side, and SetEyePosition reads this
        /// value for its offsets.
        /// </summary>
        public static readonly DependencyProperty EyeIndicatorSizeProperty =
            DependencyProperty.Register("EyeIndicatorSize", typeof(Size), typeof(DummyTrackStatus), new PropertyMetadata(new Size(DefaultIndicatorDiameter, DefaultIndicatorDiameter)));

        private Size _defaultSize = new Size(DefaultIndicatorDiameter, DefaultIndicatorDiameter);
        private Point _leftEyePosition;
        private Point _rightEyePosition;

        public DummyTrackStatus()
        {
            // Set before InitializeComponent so that bindings created while the XAML loads already
            // use this control as their source.
            DataContext = this;

            InitializeComponent();

            SizeChanged += DummyTrackStatus_SizeChanged;

            // Runs before layout, while ActualWidth and ActualHeight are zero, so with the default
            // 24 the first positions are (-36, -12) and (12, -12). The SizeChanged handler
            // replaces them once the control is measured.
            SetEyePosition();
        }

        private void DummyTrackStatus_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetEyePosition();
        }

        /// <summary>
        /// Places the left indicator 1.5 widths left of centre and the right one 0.5 widths right
        /// of it, leaving one width of gap, with both centred vertically. For a 200 by 100 control
        /// with 24 by 24 indicators this gives left (64, 38) and right (112, 38), which span 64–88
        /// and 112–136 around x = 100.
        /// </summary>
        private void SetEyePosition()
        {
            LeftEyePosition = new Point((ActualWidth / 2) - (1.5 * EyeIndicatorSize.Width), (ActualHeight / 2) - (0.5 * EyeIndicatorSize.Height));
            RightEyePosition = new Point((ActualWidth / 2) + (0.5 * EyeIndicatorSize.Width), (ActualHeight / 2) - (0.5 * EyeIndicatorSize.Height));
        }

        public Size DefaultIndicatorSize
        {
            get { return _defaultSize; }
            set
            {
                if (_defaultSize != value)
                {
                    _defaultSize = value;
                    OnPropertyChanged("DefaultIndicatorSize");
                }
            }
        }

        public Size EyeIndicatorSize
        {
            get { return (Size)GetValue(EyeIndicatorSizeProperty); }
            set { SetValue(EyeIndicatorSizeProperty, value); }
        }

        public Point LeftEyePosition
        {
            get { return _leftEyePosition; }
            set
            {
                _leftEyePosition = value;
                OnPropertyChanged("LeftEyePosition");
            }
        }

        public Point RightEyePosition
        {
            get { return _rightEyePosition; }
            set
            {
                _rightEyePosition = value;
                OnPropertyChanged("RightEyePosition");
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propertyName)
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot cause a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
