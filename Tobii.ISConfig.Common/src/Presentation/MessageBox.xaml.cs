/*
 * Shows a modal themed dialog in place of the system message box. The static Show method builds a
 * window, looks up a localized caption, picks a system icon for the severity and a button template
 * for the button set, fills the bound properties and then blocks in ShowDialog. The Show*
 * overloads only fix the caption key, severity and buttons. The window is its own DataContext, so
 * the XAML binds Image, Message and Details straight to these properties. Every button shares one
 * click handler that turns its IsCancel flag into the dialog result.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Tobii.ISConfig.Common.Utilities;
using TobiiPeltemex.SharedComponents.Logging;
using Forms = System.Windows.Forms;
using Interop = System.Windows.Interop;

namespace Tobii.ISConfig.Common.Presentation
{
    public partial class MessageBox : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields start empty rather than null, so the bound text shows nothing until Show
        /// fills it.
        /// </summary>
        string _caption = string.Empty;
        string _message = string.Empty;
        string _details = string.Empty;
        BitmapSource _image;

        public MessageBox()
        {
            InitializeComponent();
            // The XAML bindings to Image, Message and Details resolve against this window, and the
            // setters raise PropertyChanged so later changes reach the view.
            DataContext = this;

            // Apply standard dialog style
            this.Loaded += (s, e) =>
            {
                // The dialog style is applied once the window has loaded rather than during
                // construction.
                WindowUtils.SetDialogStyle(this);
            };
        }

        #region Public Properties
        public string Caption
        {
            get { return this._caption; }
            set
            {
                // Unlike the other properties, an empty caption is also rejected, so Show throws
                // ArgumentNullException when the caption passed in, or the resource it names, is
                // empty.
                if (null == value || string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                this._caption = value;
                this.OnPropertyChanged("Caption");
            }
        }

        public string Message
        {
            get { return this._message; }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }
                this._message = value;
                this.OnPropertyChanged("Message");
            }
        }

        public string Details
        {
            get { return this._details; }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }
                this._details = value;
                this.OnPropertyChanged("Details");
            }
        }

        public BitmapSource Image
        {
            get { return this._image; }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }
                this._image = value;
                this.OnPropertyChanged("Image");
            }
        }
        #endregion

        #region Public Methods
        public static bool? Show(string message, string caption, MessageBoxButton button, MessageBoxSeverity severity, Window owner)
        {
            // Debug messages return null at once without showing anything.
            if (severity == MessageBoxSeverity.Debug)
            {
                return null;
            }

            var messageBox = new MessageBox();
            try
            {
                // The caption argument is treated as a resource key. FindResource throws when no
                // resource has that key, and the cast throws when the resource is not a string; in
                // both cases the key text itself becomes the caption. For example, ShowWarn passes
                // "Common_Warning", which shows the localized string if that resource exists and
                // the literal key otherwise.
                caption = (string)messageBox.FindResource(caption);
            }
            catch (Exception e)
            {
                Log.Warn("Failed to find localized caption", e);
            }

            switch (severity)
            {
                case MessageBoxSeverity.Debug:
                    messageBox.Image = (BitmapSource)messageBox.FindResource("DebugImage");
                    break;
                case MessageBoxSeverity.Error:
                    // System icons are converted from their handles to WPF bitmaps, and
                    // Int32Rect.Empty takes the whole icon. Severity None leaves Image unset, so
                    // the image area stays empty.
                    messageBox.Image = Interop.Imaging.CreateBitmapSourceFromHIcon(
                        System.Drawing.SystemIcons.Error.Handle,
                        System.Windows.Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                    break;
                case MessageBoxSeverity.Question:
                    messageBox.Image = Interop.Imaging.CreateBitmapSourceFromHIcon(
                        System.Drawing.SystemIcons.Question.Handle,
                        System.Windows.Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                    break;
                case MessageBoxSeverity.Warning:
                    messageBox.Image = Interop.Imaging.CreateBitmapSourceFromHIcon(
                        System.Drawing.SystemIcons.Warning.Handle,
                        System.Windows.Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                    break;
                case MessageBoxSeverity.Information:
                    messageBox.Image = Interop.Imaging.CreateBitmapSourceFromHIcon(
                        System.Drawing.SystemIcons.Information.Handle,
                        System.Windows.Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                    break;
                case MessageBoxSeverity.None:
                    break;
                default:
                    // An undefined severity value returns null without showing the dialog.
                    return null;
            }

            switch (button)
            {
                case MessageBoxButton.OK:
                    // Each template supplies a right-aligned row of buttons, and the window's
                    // Button style attaches OnButtonClick to all of them, so the templates need no
                    // code of their own.
                    messageBox._buttonHost.Template = (ControlTemplate)messageBox.FindResource("OkTemplate");
                    break;
                case MessageBoxButton.OKCancel:
                    messageBox._buttonHost.Template = (ControlTemplate)messageBox.FindResource("OkCancelTemplate");
                    break;
                case MessageBoxButton.YesNo:
                    messageBox._buttonHost.Template = (ControlTemplate)messageBox.FindResource("YesNoTemplate");
                    break;
                case MessageBoxButton.YesNoCancel:
                    messageBox._buttonHost.Template = (ControlTemplate)messageBox.FindResource("YesNoCancelTemplate");
                    break;
                default:
                    return null;
            }

            messageBox.Title = caption;
            messageBox.Caption = caption;
            messageBox.Message = message;
            messageBox.Owner = owner;
            messageBox.WindowStartupLocation = (null == owner) ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;

            // ShowDialog blocks until a button sets DialogResult or the window closes; closing it
            // without a button returns false.
            return messageBox.ShowDialog();
        }

        public static bool? ShowDebug(string message)
        {
            return ShowDebug(message, null);
        }

        public static bool? ShowDebug(string message, Window owner)
        {
            // ShowDebug always returns null, because Show returns before building a window for
            // Debug severity.
            return Show(message, "Common_Debug", MessageBoxButton.OK, MessageBoxSeverity.Debug, owner);
        }

        public static bool? ShowInfo(string message)
        {
            return ShowInfo(message, null);
        }

        public static bool? ShowInfo(string message, Window owner)
        {
            return Show(message, "Common_Information", MessageBoxButton.OK, MessageBoxSeverity.Information, owner);
        }

        public static bool? ShowWarn(string message)
        {
            return ShowWarn(message, null);
        }

        public static bool? ShowWarn(string message, Window owner)
        {
            return Show(message, "Common_Warning", MessageBoxButton.OK, MessageBoxSeverity.Warning, owner);
        }

        public static bool? ShowError(string message)
        {
            return ShowError(message, null);
        }

        public static bool? ShowError(string message, Window owner)
        {
            return Show(message, "Common_Error", MessageBoxButton.OK, MessageBoxSeverity.Error, owner);
        }

        public static bool? ShowQuestion(string message, string caption)
        {
            return ShowQuestion(message, caption, null);
        }

        public static bool? ShowQuestion(string message, string caption, Window owner)
        {
            // Questions use Yes and No, so the result is true for Yes and false for No or for
            // closing the window.
            return Show(message, caption, MessageBoxButton.YesNo, MessageBoxSeverity.Question, owner);
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            EventHelper.Fire(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        void OnHeaderTemplateLoaded(object sender, RoutedEventArgs e)
        {
            // Acts only when the sender is a Border whose templated parent is a ContentPresenter;
            // it then lets that presenter's content draw past its bounds and fill the width.
            var firstHeader = sender as Border;
            if (firstHeader == null)
            {
                return;
            }

            var firstHeaderContentPresenter = firstHeader.TemplatedParent as ContentPresenter;
            if (firstHeaderContentPresenter == null)
            {
                return;
            }

            firstHeaderContentPresenter.ClipToBounds = false;
            firstHeaderContentPresenter.HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        void OnButtonClick(object sender, RoutedEventArgs e)
        {
            // Any button marked IsCancel yields false, so in the Yes/No/Cancel set No and Cancel
            // give the same result and callers cannot tell them apart; OK and Yes yield true.
            // Setting DialogResult also closes the dialog.
            if (((Button)sender).IsCancel)
            {
                DialogResult = false;
                return;
            }

            DialogResult = true;
        }
    }
}
