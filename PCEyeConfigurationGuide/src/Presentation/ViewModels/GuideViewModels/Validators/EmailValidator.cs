/*
 * Reports whether a non-null string fully matches a fixed email-address pattern.
 */
using System.Text.RegularExpressions;

namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels.Validators
{
    public class EmailValidator : IValidator
    {
        private static readonly Regex EmailRegex = new Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");

        public bool Validate(string input)
        {
            return input != null && EmailRegex.IsMatch(input);
        }
    }
}
