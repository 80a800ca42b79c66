/*
 * Accepts any name containing a non-whitespace character; null, empty and blank fail.
 */
using System;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels.Validators
{
    public class NameValidator : IValidator
    {
        public bool Validate(string input)
        {
            return !String.IsNullOrWhiteSpace(input);
        }
    }
}
