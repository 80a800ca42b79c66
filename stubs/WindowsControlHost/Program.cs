// Stand-in for the start of the Windows Control engine (see the README): the host's part in
// creating and driving the mouse cursor of Tobii.TecSDK.WindowsControl, no more. It also holds the host's
// /transparent.cur resource, with which the cursor hides itself.
//
//   MouseCursorHost <x> <y> click|doubleclick|press
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Tobii.TecSDK.Common;

namespace Tobii.TecSDK.WindowsControl.Host
{
    internal static class Program
    {
        private static readonly string[] Actions = { "click", "doubleclick", "press" };

        [STAThread]
        private static int Main(string[] args)
        {
            double x, y;
            if (args.Length != 3
                || !double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                || Array.IndexOf(Actions, args[2]) < 0)
            {
                Console.Error.WriteLine("Usage: MouseCursorHost <x> <y> click|doubleclick|press");
                return 1;
            }

            Trace.Listeners.Add(new ConsoleTraceListener(true));
            using (var cursor = new MouseCursor(new ErrorReportingService(), new ServerFacade()))
            {
                cursor.SetPosition(new Point(x, y));
                switch (args[2])
                {
                    case "click":
                        cursor.Click(MouseButton.Left);
                        break;
                    case "doubleclick":
                        cursor.DoubleClick(MouseButton.Left);
                        break;
                    default:
                        cursor.ButtonDown(MouseButton.Left);
                        cursor.ButtonUp(MouseButton.Left);
                        break;
                }

                // Hidden for a moment, then the user's cursors again.
                cursor.Cursor = "Hidden";
                Thread.Sleep(1000);
                cursor.Cursor = "Default";
            }

            return 0;
        }
    }
}
