/*
 * Message kinds for entered data: missing, malformed, out-of-range values and save results.
 */
namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels
{
    public enum DisplayNotification
    {
        MissingData,
        IncorrectData,
        IncorrectDecimalSeparator,
        DataSaveFailure,
        ScreenSizeOutOfBounds,
        DataSaveSuccess
    }
}
