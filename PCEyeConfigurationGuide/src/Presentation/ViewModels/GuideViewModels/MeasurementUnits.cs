/*
 * Unit system choice for measurements: metric or imperial.
 */
namespace Tobii.PCEye.ConfigurationGuide.Presentation.ViewModels.GuideViewModels
{
    public enum MeasurementUnits
    {
        Metric,
        Imperial
    }
}
