/*
 * Builds WPF images for the sign icons and the check mark from PNG files embedded in the common
 * assembly; each call creates a new BitmapImage from a pack URI, and nothing is cached.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Tobii.ISConfig.Common.Presentation
{
    public static class LoadImage
    {
        public static ImageSource SignNone()
        {
            return GetImageFromResource("NoneSign.png");
        }

        public static ImageSource SignWarning()
        {
            return GetImageFromResource("WarningSign.png");
        }

        public static ImageSource SignStop()
        {
            return GetImageFromResource("StopSign.png");
        }

        public static ImageSource SignInformation()
        {
            return GetImageFromResource("InfoSign.png");
        }

        public static ImageSource CheckImage()
        {
            return GetImageFromResource("Check.png");
        }

        private static ImageSource GetImageFromResource(string imageName)
        {
            // The URI combines the fixed assembly name with the Presentation/Themes/Images folder,
            // so every name passed in must be a file embedded there.
            return new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component/Presentation/Themes/Images/{1}", "Tobii.ISConfig.Common", imageName)));
        }
    }
}
