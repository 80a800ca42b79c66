/*
 * Lists message box severities. None is zero, so it is the enum's default value.
 */
namespace Tobii.ISConfig.Common.Presentation
{
    public enum MessageBoxSeverity
    {
        None = 0,
        Debug,
        Error,
        Question,
        Warning,
        Information,
    }
}
