using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Tobii.ISConfig.Common.Win32;
using TobiiPeltemex.SharedComponents.Logging;
using Screen = System.Windows.Forms.Screen;
using WinInt32Rect = System.Windows.Int32Rect;

namespace Tobii.ISConfig.Common.Utilities
{
    public class ScreenShotUtils
    {
        private static List<Screen> _screens;
        private static Dictionary<string, BitmapSource> _screenShots;

        /*
         * This must be called in the application startup since Screen.AllScreens returns all physical screens
         * including those that have a DFT/FC2 extender attached.
         * This will only get the screens now since this function was called before the extenders were attached.
         */
        public static void InitScreenShots()
        {
            if (Screens == null || _screenShots != null) return;
            _screenShots = new Dictionary<string, BitmapSource>();
            foreach (var curScreen in Screens)
            {
                var bitmapSource = CaptureScreen(curScreen);
                if (bitmapSource != null)
                {
                    _screenShots.Add(ScreenUtils.GetFriendlyScreenDeviceId(curScreen), bitmapSource);
                }
            }
        }

        public static BitmapSource GetScreenShot(Screen screen)
        {
            if (screen == null)
            {
                throw new ArgumentException("screen");
            }

            if (_screenShots != null && _screenShots.ContainsKey(ScreenUtils.GetFriendlyScreenDeviceId(screen)))
            {
                return _screenShots[ScreenUtils.GetFriendlyScreenDeviceId(screen)];
            }
            return null;
        }

        public static List<Screen> Screens
        {
            get { return _screens ?? (_screens = GetScreens()); }
        }

        private static List<Screen> GetScreens()
        {
            if (_screens == null)
            {   /*
                * Do as much as possible of the configuration without using Winforms. Using Winforms Screen.AllScreen
                * creates some Winforms related threads which WPF later won't use. So it's a good idea to
                * get the screens but skip Winforms as long as possible.
                * The reason to get the screens here is that we want to know about whether we have a second screen (i.e. extenders are connected) 
                * before another screen-dependent control is being loaded (e.g. shape calibration)
                */
                _screens = new List<Screen>(Screen.AllScreens);
                // Sort screeens from left to right i.e. from 1 to 2
                for (var index = _screens.Count - 1; index >= 0; index--)
                {
                    for (var counter = 1; counter <= index; counter++)
                    {
                        if (_screens[counter - 1].Bounds.Location.X > _screens[counter].Bounds.Location.X)
                        {
                            var tempScreen = _screens[counter - 1];
                            _screens[counter - 1] = _screens[counter];
                            _screens[counter] = tempScreen;
                        }
                    }
                }
            }
            return _screens;
        }

        public static BitmapSource CaptureScreen(Screen screen)
        {
            BitmapSource captureSource = null;
            try
            {
                Log.Info("Getting screen shot for " + ScreenUtils.GetFriendlyScreenDeviceId(screen));
                var tempBitmap = new Bitmap(screen.Bounds.Width, screen.Bounds.Height,
                                               System.Drawing.Imaging.PixelFormat.Format16bppRgb555);
                try
                {
                    using (var g = Graphics.FromImage(tempBitmap))
                    {
                        g.CopyFromScreen(screen.Bounds.X, screen.Bounds.Y, 0, 0,
                                         screen.Bounds.Size, CopyPixelOperation.SourceCopy);
                        var hBitmap = tempBitmap.GetHbitmap();
                        captureSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, WinInt32Rect.Empty,
                                                                               BitmapSizeOptions.FromEmptyOptions());
                        Gdi32.DeleteObject(hBitmap);
                    }
                }
                finally
                {
                    if (tempBitmap != null)
                        tempBitmap.Dispose();
                }
            }
            catch (Exception e)
            {
                Log.Error("Error doing screen capture.", e);
            }

            return captureSource;
        }
    }
}
