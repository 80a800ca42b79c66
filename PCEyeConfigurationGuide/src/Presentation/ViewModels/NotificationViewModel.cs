using Tobii.ISConfig.Common.ViewModel;


namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels
{
    /// <summary>
    /// ViewModel for controlling the notification bar
    /// </summary>
    public class NotificationViewModel : ViewModelBase
    {
        private NotificationSeverity _severity;
        private string _message;


        /// <summary>
        /// Gets or sets the severity of the currently shown notification.
        /// </summary>
        public NotificationSeverity Severity
        {
            get { return _severity; }
            set
            {
                if (value == _severity)
                {
                    return;
                }

                _severity = value;
                NotifyPropertyChanged(() => Severity);
            }
        }

        /// <summary>
        /// Gets or sets the currently shown notification message.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                if (value == _message)
                {
                    return;
                }
                _message = value;
                NotifyPropertyChanged(() => Message);
            }
        }
    }
}
