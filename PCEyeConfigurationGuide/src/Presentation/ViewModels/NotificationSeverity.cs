/*
 * Notification levels: info, warning, error, plus success.
 */
using Tobii.ISConfig.Common.ViewModel;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels
{
    public enum NotificationSeverity
    {
        Info,
        Warning,
        Error,
        Success
    }
}
