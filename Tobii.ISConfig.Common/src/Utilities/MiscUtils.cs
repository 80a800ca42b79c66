using System;
using System.Windows;
using System.Windows.Media;

namespace Tobii.ISConfig.Common.Utilities
{
    public class MiscUtils
    {
        public static int RenderTier
        {
            get
            {
                // The Tier property returns the rendering tier of the current computer. 
                // The tier value is 0 through 2, where 2 is the highest.

                // Bit shifting by 16 because the property return value 0x%RendderTierBias%_%RenderTier% 
                // (unclear what RenderTierBias is)
                return RenderCapability.Tier >> 16;
            }
        }

        public static MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                if (Application.Current.MainWindow != null)
                {
                    return MessageBox.Show(Application.Current.MainWindow, message, caption, button, image);
                }

                return MessageBox.Show(message, caption, button, image);
            }

            var messageBoxResult = MessageBoxResult.None;
            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    messageBoxResult = ShowMessageBox(message, caption, button, image);
                }));
            return messageBoxResult;
        }
    }
}
