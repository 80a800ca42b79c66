/*
 * Common check for text input; true means the input is acceptable.
 */
namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels.Validators
{
    public interface IValidator
    {
        bool Validate(string input);
    }
}
