/*
 * Declares a callback that a receiver implements to be told a selection changed.
 */
namespace Tobii.ISConfig.Common.Presentation.UserControls
{
    public interface IReceiveImageBasedSingleSelectionControlNotifications
    {
        void NotifySelectionChanged();
    }
}
