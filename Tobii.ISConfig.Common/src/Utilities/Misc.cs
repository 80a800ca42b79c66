/*
 * Small utilities: a trace listener that turns each complete data-binding trace line into an error
 * message box, a registry reader for the DirectX version, a strict version comparison and an All
 * check over a non-generic enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using Tobii.ISConfig.Common.Presentation;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities
{
    public class BindingErrorTraceListener : DefaultTraceListener
    {
        /// <summary>
        /// Single registered instance; CloseTrace flushes, closes and unregisters it, and returns
        /// at once when none is set.
        /// </summary>
        private static BindingErrorTraceListener _listener;
        public static void SetTrace()
        {
            SetTrace(SourceLevels.Error, TraceOptions.None);
        }

        public static void SetTrace(SourceLevels level, TraceOptions options)
        {
        }

        public static void CloseTrace()
        {
            if (_listener == null) return;

            _listener.Flush();
            _listener.Close();
            PresentationTraceSources.DataBindingSource.Listeners.Remove(_listener);
            _listener = null;
        }

        private readonly StringBuilder _message = new StringBuilder();

        private BindingErrorTraceListener()
        {
        }

        /// <summary>
        /// Fragments written with Write are buffered until WriteLine completes the line.
        /// </summary>
        public override void Write(string message)
        {
            _message.Append(message);
        }

        public override void WriteLine(string message)
        {
            _message.Append(message);
            var messageText = _message.ToString();
            // The buffer is cleared before the box is shown, so text written while it is open
            // starts a new message; MiscUtils.ShowMessageBox blocks until the box is closed.
            _message.Length = 0;
            MiscUtils.ShowMessageBox(messageText, "Binding Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    internal static class InstalledSoftware
    {
        private const string DirectXRegKey = @"Software\Microsoft\DirectX";
        private const string VersionValueName = "Version";

        internal static Version DirectXVersion
        {
            get { return GetVersion(DirectXRegKey, VersionValueName); }
        }

        /// <summary>
        /// A missing key or value yields an empty Version (0.0), and an unparsable string is logged
        /// and gives the same result, so absence and failure look alike to callers.
        /// </summary>
        private static Version GetVersion(string keyName, string valueName)
        {
            try
            {
                using (var product = Registry.LocalMachine.OpenSubKey(keyName))
                {
                    if (product != null)
                    {
                        var versionAsString = product.GetValue(valueName);
                        if (versionAsString != null)
                        {
                            return new Version(versionAsString.ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(String.Format(System.Globalization.CultureInfo.CurrentCulture,"Failed to get version from registry key {0}, value {1}",keyName,valueName), e);
            }
            return new Version();
        }
    }

    internal static class VersionExtensions
    {
        internal static bool IsNewerThan(this Version version, Version otherVersion)
        {
            // Strictly greater: equal versions return false, and 1.0 counts as older than 1.0.0
            // because an unset component compares lower.
            return version > otherVersion;
        }
    }

    public static class EnumeratorExtensions
    {
        /// <summary>
        /// Resets the enumerator first and tests every element without stopping at the first false,
        /// so the predicate runs for all items; an empty sequence returns true, and an element that
        /// is not a T throws InvalidCastException.
        /// </summary>
        public static bool All<T>(this IEnumerator enumerator, Predicate<T> predicate)
        {
            var allTest = true;
            enumerator.Reset();
            while (enumerator.MoveNext())
                allTest &= predicate((T)enumerator.Current);
            return allTest;
        }
    }
}
