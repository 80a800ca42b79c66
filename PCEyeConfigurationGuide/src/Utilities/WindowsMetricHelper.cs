/*
 * Reads and writes the desktop metric values (icon spacing, menu, scroll bar and caption sizes)
 * and the taskbar tray auto-hide flag in the current user's registry. WindowsMetricSettings is a
 * snapshot of those eleven values that does not change after construction. WindowsMetricHelper
 * builds snapshots from three sources: the live WindowMetrics and Explorer keys, a fixed set of
 * recommended constants, and a saved copy under a separate PCEye key. SaveInitialSettings stores a
 * snapshot in that saved copy and then marks it valid through InitialSettingsValid. SaveSettings
 * writes a snapshot back to the live keys. The WindowMetrics key and the saved-settings key are
 * each opened lazily once, cached in static fields and shared by all the properties that use them.
 */
namespace Tobii.PCEye.ConfigurationGuide.Utilities
{
    using System;
    using Microsoft.Win32;
    using TobiiPeltemex.SharedComponents.Logging;

    /// <summary>
    /// Snapshot of ten Twips metrics plus the tray auto-hide flag; every property has a private
    /// setter assigned only in the two constructors, so an instance keeps its values after
    /// creation.
    /// </summary>
    internal class WindowsMetricSettings : IEquatable<WindowsMetricSettings>
    {
        /// <summary>
        /// Stores the arguments as given, with no validation or conversion; the argument order must
        /// match the property order used by the GetCurrentSettings, GetRecommendedSettings and
        /// GetInitialSettings calls.
        /// </summary>
        public WindowsMetricSettings(
            Twips iconHorizontalSpacing,
            Twips iconVerticalSpacing,
            Twips menuHeight,
            Twips menuWidth,
            Twips scrollHeight,
            Twips scrollWidth,
            Twips captionHeight,
            Twips captionWidth,
            Twips smCaptionHeight,
            Twips smCaptionWidth,
            bool autoHideTrayIcons)
        {
            this.IconHorizontalSpacing = iconHorizontalSpacing;
            this.IconVerticalSpacing = iconVerticalSpacing;
            this.MenuHeight = menuHeight;
            this.MenuWidth = menuWidth;
            this.ScrollHeight = scrollHeight;
            this.ScrollWidth = scrollWidth;
            this.CaptionHeight = captionHeight;
            this.CaptionWidth = captionWidth;
            this.SmCaptionHeight = smCaptionHeight;
            this.SmCaptionWidth = smCaptionWidth;
            this.AutoHideTrayIcons = autoHideTrayIcons;
        }

        /// <summary>
        /// Copy constructor called only by Clone; assigns each property of other to the new
        /// instance.
        /// </summary>
        private WindowsMetricSettings(WindowsMetricSettings other)
        {
            this.IconHorizontalSpacing = other.IconHorizontalSpacing;
            this.IconVerticalSpacing = other.IconVerticalSpacing;
            this.MenuHeight = other.MenuHeight;
            this.MenuWidth = other.MenuWidth;
            this.ScrollHeight = other.ScrollHeight;
            this.ScrollWidth = other.ScrollWidth;
            this.CaptionHeight = other.CaptionHeight;
            this.CaptionWidth = other.CaptionWidth;
            this.SmCaptionHeight = other.SmCaptionHeight;
            this.SmCaptionWidth = other.SmCaptionWidth;
            this.AutoHideTrayIcons = other.AutoHideTrayIcons;
        }

        public Twips IconHorizontalSpacing { get; private set; }

        public Twips IconVerticalSpacing { get; private set; }

        public Twips MenuHeight { get; private set; }

        public Twips MenuWidth { get; private set; }

        public Twips ScrollHeight { get; private set; }

        public Twips ScrollWidth { get; private set; }

        public Twips CaptionHeight { get; private set; }

        public Twips CaptionWidth { get; private set; }

        public Twips SmCaptionHeight { get; private set; }

        public Twips SmCaptionWidth { get; private set; }

        public bool AutoHideTrayIcons { get; private set; }

        /// <summary>
        /// Returns a new instance carrying the same property values, so a caller can hold a
        /// snapshot that is a separate object from this one.
        /// </summary>
        public WindowsMetricSettings Clone()
        {
            return new WindowsMetricSettings(this);
        }

        /// <summary>
        /// Produces one "Name: value" line per Twips property, separated by Environment.NewLine
        /// passed as argument {0}; AutoHideTrayIcons is not part of the text. SaveSettings and
        /// SaveInitialSettings use this text in their log messages.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "IconHorizontalSpacing: {1}{0}IconVerticalSpacing: {2}{0}MenuHeight: {3}{0}MenuWidth: {4}{0}ScrollHeight: {5}{0}ScrollWidth: {6}{0}CaptionHeight: {7}{0}CaptionWidth: {8}{0}SmCaptionHeight: {9}{0}SmCaptionWidth: {10}",
                Environment.NewLine,
                this.IconHorizontalSpacing,
                this.IconVerticalSpacing,
                this.MenuHeight,
                this.MenuWidth,
                this.ScrollHeight,
                this.ScrollWidth,
                this.CaptionHeight,
                this.CaptionWidth,
                this.SmCaptionHeight,
                this.SmCaptionWidth);
        }

        /// <summary>
        /// Value equality: true only when all eleven properties match, the Twips ones compared with
        /// ==. A null argument gives false instead of throwing.
        /// </summary>
        public bool Equals(WindowsMetricSettings other)
        {
            if (other == null)
            {
                return false;
            }
            return this.IconHorizontalSpacing == other.IconHorizontalSpacing &&
                   this.IconVerticalSpacing == other.IconVerticalSpacing &&
                   this.MenuHeight == other.MenuHeight &&
                   this.MenuWidth == other.MenuWidth &&
                   this.ScrollHeight == other.ScrollHeight &&
                   this.ScrollWidth == other.ScrollWidth &&
                   this.CaptionHeight == other.CaptionHeight &&
                   this.CaptionWidth == other.CaptionWidth &&
                   this.SmCaptionHeight == other.SmCaptionHeight &&
                   this.SmCaptionWidth == other.SmCaptionWidth &&
                   this.AutoHideTrayIcons == other.AutoHideTrayIcons;
        }
    }

    /// <summary>
    /// Helper class for reading and writing WindowMetrics in Windows registry.
    /// </summary>
    internal static class WindowsMetricHelper
    {
        /// <summary>
        /// Single lock object guarding the lazy creation of both cached registry keys.
        /// </summary>
        private static readonly object Lock = string.Empty;

        /// <summary>
        /// Values returned by GetRecommendedSettings: 1500 twips for both icon spacings and 500 for
        /// each menu, scroll bar and caption dimension.
        /// </summary>
        private static readonly Twips RecommendedIconHorizontalSpacing = new Twips(1500);
        private static readonly Twips RecommendedIconVerticalSpacing = new Twips(1500);
        private static readonly Twips RecommendedMenuHeight = new Twips(500);
        private static readonly Twips RecommendedMenuWidth = new Twips(500);
        private static readonly Twips RecommendedScrollHeight = new Twips(500);
        private static readonly Twips RecommendedScrollWidth = new Twips(500);
        private static readonly Twips RecommendedCaptionHeight = new Twips(500);
        private static readonly Twips RecommendedCaptionWidth = new Twips(500);
        private static readonly Twips RecommendedSmCaptionWidht = new Twips(500);
        private static readonly Twips RecommendedSmCaptionHeight = new Twips(500);

        /// <summary>
        /// Cached key handles, created on first use by WindowMetricsRegistryKey and
        /// InitialSettingsRegistryKey and then reused for the rest of the process.
        /// </summary>
        private static RegistryKey _windowMetricsRegistryKey;
        private static RegistryKey _initialSettingsRegistryKey;

        /// <summary>
        /// Value names are shared by the live WindowMetrics key and the saved initial-settings key,
        /// so one name addresses the same metric in both; horizontal icon spacing is stored under
        /// the name IconSpacing.
        /// </summary>
        private const string CaptionHeightRegistryValue = "CaptionHeight";
        private const string CaptionWidthRegistryValue = "CaptionWidth";
        private const string IconHorizontalSpacingRegistryValue = "IconSpacing";
        private const string IconVerticalSpacingRegistryValue = "IconVerticalSpacing";
        private const string MenuHeightRegistryValue = "MenuHeight";
        private const string MenuWidthRegistryValue = "MenuWidth";
        private const string ScrollHeightRegistryValue = "ScrollHeight";
        private const string ScrollWidthRegistryValue = "ScrollWidth";
        private const string SmCaptionHeightRegistryValue = "SmCaptionHeight";
        private const string SmCaptionWidthRegistryValue = "SmCaptionWidth";
        /// <summary>
        /// Written by the InitialSettingsValid setter; RegistryKey.SetValue stores a bool through
        /// its string form, which bool.TryParse reads back.
        /// </summary>
        private const string InitialSettingsValidRegistryValue = "InitialSettingsValid";
        /// <summary>
        /// Used under the Explorer key for the live flag and under the initial-settings key for the
        /// saved one; both setters write it as 1 or 0.
        /// </summary>
        private const string EnableAutoTrayRegistryValue = "EnableAutoTray";

        /// <summary>
        /// Recommended tray state: auto-hide off.
        /// </summary>
        private const bool RecommendedAutoHideTrayIcons = false;

        /// <summary>
        /// Opens the current user's WindowMetrics key on first access, creating it if absent, and
        /// caches it.
        /// </summary>
        private static RegistryKey WindowMetricsRegistryKey
        {
            get
            {
                lock (Lock)
                {
                    // The null check runs under Lock, so concurrent first callers end up sharing
                    // one key instance instead of each opening its own.
                    if (_windowMetricsRegistryKey == null)
                    {
                        // CreateSubKey opens the key with write access, which the Twips setters
                        // need for SetValue.
                        _windowMetricsRegistryKey = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop\WindowMetrics");
                    }
                }

                return _windowMetricsRegistryKey;
            }
        }

        /// <summary>
        /// Same lazy pattern for the key that holds the saved initial settings; because
        /// CreateSubKey creates it when missing, reads made before anything was saved see an empty
        /// key rather than a null.
        /// </summary>
        private static RegistryKey InitialSettingsRegistryKey
        {
            get
            {
                lock (Lock)
                {
                    if (_initialSettingsRegistryKey == null)
                    {
                        _initialSettingsRegistryKey = Registry.CurrentUser.CreateSubKey(@"Software\Tobii\PCEye\InitialWindowsSettings");
                    }
                }

                return _initialSettingsRegistryKey;
            }
        }

        /// <summary>
        /// Gets or sets Icon height from WindowMetrics registry.
        /// </summary>
        private static Twips IconVerticalSpacing
        {
            // Reads the raw value in whatever registry type it was stored as, converts it with
            // ToString and parses it with the Twips string constructor; a missing value gives
            // default(Twips). Every Twips getter in this class follows this pattern.
            get
            {
                var windowsMetricsRegistryKey = WindowMetricsRegistryKey;
                return windowsMetricsRegistryKey.GetValue(IconVerticalSpacingRegistryValue) != null
                           ? new Twips(windowsMetricsRegistryKey.GetValue(IconVerticalSpacingRegistryValue).ToString())
                           : default(Twips);
            }
            // Goes through SetTwipsValueInRegistry, so a Twips without a valid value leaves the
            // stored registry entry unchanged.
            set
            {
                SetTwipsValueInRegistry(WindowMetricsRegistryKey, IconVerticalSpacingRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Icon width from WindowMetrics registry.
        /// </summary>
        private static Twips IconHorizontalSpacing
        {
            // Horizontal spacing uses the value name IconSpacing, not a name matching the
            // property.
            get
            {
                var windowsMetricsRegistryKey = WindowMetricsRegistryKey;
                return windowsMetricsRegistryKey.GetValue(IconHorizontalSpacingRegistryValue) != null
                           ? new Twips(windowsMetricsRegistryKey.GetValue(IconHorizontalSpacingRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(WindowMetricsRegistryKey, IconHorizontalSpacingRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Menu height from WindowMetrics registry.
        /// </summary>
        private static Twips MenuHeight
        {
            get
            {
                var windowsMetricsRegistryKey = WindowMetricsRegistryKey;
                return windowsMetricsRegistryKey.GetValue(MenuHeightRegistryValue) != null
                           ? new Twips(windowsMetricsRegistryKey.GetValue(MenuHeightRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(WindowMetricsRegistryKey, MenuHeightRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Menu width from WindowMetrics registry.
        /// </summary>
        private static Twips MenuWidth
        {
            // Same read-parse-or-default pattern as IconVerticalSpacing, for the MenuWidth value.
            get
            {
                var windowsMetricsRegistryKey = WindowMetricsRegistryKey;
                return windowsMetricsRegistryKey.GetValue(MenuWidthRegistryValue) != null
                           ? new Twips(windowsMetricsRegistryKey.GetValue(MenuWidthRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(WindowMetricsRegistryKey, MenuWidthRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Scroll height from WindowMetrics registry.
        /// </summary>
        private static Twips ScrollHeight
        {
            get
            {
                var windowsMetricsRegistryKey = WindowMetricsRegistryKey;
                return windowsMetricsRegistryKey.GetValue(ScrollHeightRegistryValue) != null
                           ? new Twips(windowsMetricsRegistryKey.GetValue(ScrollHeightRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                // As with the other setters, an invalid Twips is silently skipped rather than
                // written.
                SetTwipsValueInRegistry(WindowMetricsRegistryKey, ScrollHeightRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Scroll width from WindowMetrics registry.
        /// </summary>
        private static Twips ScrollWidth
        {
            get
            {
                var windowsMetricsRegistryKey = WindowMetricsRegistryKey;
                return windowsMetricsRegistryKey.GetValue(ScrollWidthRegistryValue) != null
                           ? new Twips(windowsMetricsRegistryKey.GetValue(ScrollWidthRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(WindowMetricsRegistryKey, ScrollWidthRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets the window title height from the WindowMetrics registry.
        /// </summary>
        private static Twips CaptionHeight
        {
            // Caption values use the same pattern; CaptionHeight and CaptionWidth are separate
            // registry values read and written independently.
            get
            {
                var windowsMetricsRegistryKey = WindowMetricsRegistryKey;
                return windowsMetricsRegistryKey.GetValue(CaptionHeightRegistryValue) != null
                           ? new Twips(windowsMetricsRegistryKey.GetValue(CaptionHeightRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(WindowMetricsRegistryKey, CaptionHeightRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets the window title width from the WindowMetrics registry.
        /// </summary>
        private static Twips CaptionWidth
        {
            get
            {
                var windowsMetricsRegistryKey = WindowMetricsRegistryKey;
                return windowsMetricsRegistryKey.GetValue(CaptionWidthRegistryValue) != null
                           ? new Twips(windowsMetricsRegistryKey.GetValue(CaptionWidthRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(WindowMetricsRegistryKey, CaptionWidthRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Small Caption height from WindowMetrics registry.
        /// </summary>
        private static Twips SmCaptionHeight
        {
            // Small-caption height; GetRecommendedSettings supplies RecommendedSmCaptionHeight for
            // this slot.
            get
            {
                var windowsMetricsRegistryKey = WindowMetricsRegistryKey;
                return windowsMetricsRegistryKey.GetValue(SmCaptionHeightRegistryValue) != null
                           ? new Twips(windowsMetricsRegistryKey.GetValue(SmCaptionHeightRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(WindowMetricsRegistryKey, SmCaptionHeightRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Small Caption width from WindowMetrics registry.
        /// </summary>
        private static Twips SmCaptionWidth
        {
            get
            {
                var windowsMetricsRegistryKey = WindowMetricsRegistryKey;
                return windowsMetricsRegistryKey.GetValue(SmCaptionWidthRegistryValue) != null
                           ? new Twips(windowsMetricsRegistryKey.GetValue(SmCaptionWidthRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(WindowMetricsRegistryKey, SmCaptionWidthRegistryValue, value);
            }
        }

        /// <summary>
        /// Tray auto-hide flag, read from and written to the Explorer key instead of WindowMetrics.
        /// </summary>
        private static bool AutoHideTrayIcons
        {
            get
            {
                // Starts at 1, so a missing Explorer key or missing EnableAutoTray value reads as
                // true (auto-hide on).
                var value = 1;

                // The Explorer key is opened on each call and disposed by the using block, unlike
                // the two cached keys.
                using (var explorerRegistryKey = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer"))
                {
                    if (explorerRegistryKey != null && explorerRegistryKey.GetValue(EnableAutoTrayRegistryValue) != null)
                    {
                        // int.TryParse sets value to 0 when parsing fails, so an unparsable entry
                        // reads as false; for example a stored 1 gives true, while 0 or "abc"
                        // gives false.
                        int.TryParse(explorerRegistryKey.GetValue(EnableAutoTrayRegistryValue).ToString(), out value);
                    }
                }

                return value == 1;
            }

            set
            {
                using (var explorerRegistryKey = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer"))
                {
                    if (explorerRegistryKey != null)
                    {
                        // Stored as the integer 1 or 0, which RegistryKey.SetValue writes as a
                        // DWORD.
                        explorerRegistryKey.SetValue(EnableAutoTrayRegistryValue, value ? 1 : 0);
                    }
                }
            }
        }

        /// <summary>
        /// Tells whether SaveInitialSettings has stored a complete snapshot; a missing or
        /// unparsable value reads as false.
        /// </summary>
        public static bool InitialSettingsValid
        {
            get
            {
                var initialSettingsRegistry = InitialSettingsRegistryKey;
                if (initialSettingsRegistry.GetValue(InitialSettingsValidRegistryValue) != null)
                {
                    bool result;
                    // bool.TryParse leaves result false on failure, so a stored "True" gives true
                    // but a stored 1 gives false.
                    bool.TryParse(initialSettingsRegistry.GetValue(InitialSettingsValidRegistryValue).ToString(), out result);
                    return result;
                }

                return false;
            }

            set
            {
                // Writes through the cached key; on its own this setter does not call Flush,
                // unlike SaveInitialSettings.
                InitialSettingsRegistryKey.SetValue(InitialSettingsValidRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Initial Icon height from the initial settings registry.
        /// </summary>
        private static Twips InitialIconVerticalSpacing
        {
            // Reads the saved copy of vertical icon spacing with the same parse-or-default pattern
            // as the live properties; the other Initial Twips properties differ only in value
            // name.
            get
            {
                var initRegistryKey = InitialSettingsRegistryKey;
                return initRegistryKey.GetValue(IconVerticalSpacingRegistryValue) != null
                           ? new Twips(initRegistryKey.GetValue(IconVerticalSpacingRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                // Writes to the initial-settings key through the same validity check, so an
                // invalid Twips keeps the previously saved value.
                SetTwipsValueInRegistry(InitialSettingsRegistryKey, IconVerticalSpacingRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Initial Icon width from the initial settings registry.
        /// </summary>
        private static Twips InitialIconHorizontalSpacing
        {
            // Saved horizontal spacing, stored under IconSpacing like the live value.
            get
            {
                var initRegistryKey = InitialSettingsRegistryKey;
                return initRegistryKey.GetValue(IconHorizontalSpacingRegistryValue) != null
                           ? new Twips(initRegistryKey.GetValue(IconHorizontalSpacingRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(InitialSettingsRegistryKey, IconHorizontalSpacingRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Initial Menu height from the initial settings registry.
        /// </summary>
        private static Twips InitialMenuHeight
        {
            get
            {
                var initRegistryKey = InitialSettingsRegistryKey;
                return initRegistryKey.GetValue(MenuHeightRegistryValue) != null
                           ? new Twips(initRegistryKey.GetValue(MenuHeightRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(InitialSettingsRegistryKey, MenuHeightRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Initial Menu width from the initial settings registry.
        /// </summary>
        private static Twips InitialMenuWidth
        {
            get
            {
                var initRegistryKey = InitialSettingsRegistryKey;
                return initRegistryKey.GetValue(MenuWidthRegistryValue) != null
                           ? new Twips(initRegistryKey.GetValue(MenuWidthRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(InitialSettingsRegistryKey, MenuWidthRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Initial Scroll height from the initial settings registry.
        /// </summary>
        private static Twips InitialScrollHeight
        {
            // Saved scroll height; missing in a fresh key, so it reads as default(Twips) until
            // SaveInitialSettings runs.
            get
            {
                var initRegistryKey = InitialSettingsRegistryKey;
                return initRegistryKey.GetValue(ScrollHeightRegistryValue) != null
                           ? new Twips(initRegistryKey.GetValue(ScrollHeightRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(InitialSettingsRegistryKey, ScrollHeightRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Initial Scroll width from the initial settings registry.
        /// </summary>
        private static Twips InitialScrollWidth
        {
            get
            {
                var initRegistryKey = InitialSettingsRegistryKey;
                return initRegistryKey.GetValue(ScrollWidthRegistryValue) != null
                           ? new Twips(initRegistryKey.GetValue(ScrollWidthRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(InitialSettingsRegistryKey, ScrollWidthRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets the initial window title height from the initial settings registry.
        /// </summary>
        private static Twips InitialCaptionHeight
        {
            // Saved caption height, mirroring the live CaptionHeight entry.
            get
            {
                var initRegistryKey = InitialSettingsRegistryKey;
                return initRegistryKey.GetValue(CaptionHeightRegistryValue) != null
                           ? new Twips(initRegistryKey.GetValue(CaptionHeightRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(InitialSettingsRegistryKey, CaptionHeightRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets the initial window title width from the initial settings registry.
        /// </summary>
        private static Twips InitialCaptionWidth
        {
            get
            {
                var initRegistryKey = InitialSettingsRegistryKey;
                return initRegistryKey.GetValue(CaptionWidthRegistryValue) != null
                           ? new Twips(initRegistryKey.GetValue(CaptionWidthRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(InitialSettingsRegistryKey, CaptionWidthRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Initial Small Caption height from the initial settings registry.
        /// </summary>
        private static Twips InitialSmCaptionHeight
        {
            get
            {
                var initRegistryKey = InitialSettingsRegistryKey;
                return initRegistryKey.GetValue(SmCaptionHeightRegistryValue) != null
                           ? new Twips(initRegistryKey.GetValue(SmCaptionHeightRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(InitialSettingsRegistryKey, SmCaptionHeightRegistryValue, value);
            }
        }

        /// <summary>
        /// Gets or sets Initial Small Caption width from the initial settings registry.
        /// </summary>
        private static Twips InitialSmCaptionWidth
        {
            // Saved small-caption width, mirroring the live SmCaptionWidth entry.
            get
            {
                var initRegistryKey = InitialSettingsRegistryKey;
                return initRegistryKey.GetValue(SmCaptionWidthRegistryValue) != null
                           ? new Twips(initRegistryKey.GetValue(SmCaptionWidthRegistryValue).ToString())
                           : default(Twips);
            }
            set
            {
                SetTwipsValueInRegistry(InitialSettingsRegistryKey, SmCaptionWidthRegistryValue, value);
            }
        }

        /// <summary>
        /// Saved tray flag, kept in the initial-settings key rather than the Explorer key.
        /// </summary>
        private static bool InitialAutoHideTrayIcons
        {
            get
            {
                var value = 0;

                var initRegistryKey = InitialSettingsRegistryKey;
                // When the value is absent, GetValue returns the default argument true, whose
                // string "True" fails int.TryParse; that leaves value at 0, so a missing entry
                // reads as false, the opposite of the live AutoHideTrayIcons default. A stored 1
                // gives true.
                int.TryParse(initRegistryKey.GetValue(EnableAutoTrayRegistryValue, true).ToString(), out value);
                return value == 1;
            }

            set
            {
                // Written as 1 or 0, the same encoding the live setter uses.
                InitialSettingsRegistryKey.SetValue(EnableAutoTrayRegistryValue, value ? 1 : 0);
            }
        }

        /// <summary>
        /// Reads every live value at call time: the tray flag from the Explorer key and the ten
        /// Twips values from WindowMetrics.
        /// </summary>
        public static WindowsMetricSettings GetCurrentSettings()
        {
            return new WindowsMetricSettings(IconHorizontalSpacing, IconVerticalSpacing, MenuHeight, MenuWidth, ScrollHeight, ScrollWidth, CaptionHeight, CaptionWidth, SmCaptionHeight, SmCaptionWidth, AutoHideTrayIcons);
        }

        /// <summary>
        /// Builds a snapshot from the constants alone; the result does not depend on the registry.
        /// </summary>
        public static WindowsMetricSettings GetRecommendedSettings()
        {
            return new WindowsMetricSettings(RecommendedIconHorizontalSpacing, RecommendedIconVerticalSpacing, RecommendedMenuHeight, RecommendedMenuWidth, RecommendedScrollHeight,
                RecommendedScrollWidth, RecommendedCaptionHeight, RecommendedCaptionWidth, RecommendedSmCaptionHeight, RecommendedSmCaptionWidht, RecommendedAutoHideTrayIcons);
        }

        /// <summary>
        /// Does not consult InitialSettingsValid; before SaveInitialSettings has run, the Twips
        /// values come back as default(Twips) and the tray flag as false.
        /// </summary>
        public static WindowsMetricSettings GetInitialSettings()
        {
            return new WindowsMetricSettings(InitialIconHorizontalSpacing, InitialIconVerticalSpacing, InitialMenuHeight, InitialMenuWidth, InitialScrollHeight,
                InitialScrollWidth, InitialCaptionHeight, InitialCaptionWidth, InitialSmCaptionHeight, InitialSmCaptionWidth, InitialAutoHideTrayIcons);
        }

        /// <summary>
        /// Writes a snapshot to the live keys; a null argument does nothing. Each Twips value
        /// passes through SetTwipsValueInRegistry, so invalid ones are skipped and the old registry
        /// value stays.
        /// </summary>
        public static void SaveSettings(WindowsMetricSettings settings)
        {
            if (settings != null)
            {
                Log.Info("Saving screen settings in registry." + Environment.NewLine + settings);

                IconVerticalSpacing = settings.IconVerticalSpacing;
                IconHorizontalSpacing = settings.IconHorizontalSpacing;
                MenuHeight = settings.MenuHeight;
                MenuWidth = settings.MenuWidth;
                ScrollHeight = settings.ScrollHeight;
                ScrollWidth = settings.ScrollWidth;
                CaptionHeight = settings.CaptionHeight;
                CaptionWidth = settings.CaptionWidth;
                SmCaptionHeight = settings.SmCaptionHeight;
                SmCaptionWidth = settings.SmCaptionWidth;
                AutoHideTrayIcons = settings.AutoHideTrayIcons;

                // Flushes only the cached WindowMetrics key; the Explorer key is opened and
                // disposed inside the AutoHideTrayIcons setter.
                WindowMetricsRegistryKey.Flush();

                // Logs a fresh read instead of the argument, so the message shows what the
                // registry actually holds, including any values left unchanged by skipped writes.
                Log.Info("Saved screen settings in registry. New values:" + Environment.NewLine + GetCurrentSettings());
            }
        }

        /// <summary>
        /// Stores a snapshot in the initial-settings key so GetInitialSettings can return it later;
        /// a null argument does nothing and leaves InitialSettingsValid untouched.
        /// </summary>
        public static void SaveInitialSettings(WindowsMetricSettings settings)
        {
            if (settings != null)
            {
                Log.Info("Saving initial screen settings in registry." + Environment.NewLine + settings);

                InitialIconVerticalSpacing = settings.IconVerticalSpacing;
                InitialIconHorizontalSpacing = settings.IconHorizontalSpacing;
                InitialMenuHeight = settings.MenuHeight;
                InitialMenuWidth = settings.MenuWidth;
                InitialScrollHeight = settings.ScrollHeight;
                InitialScrollWidth = settings.ScrollWidth;
                InitialCaptionHeight = settings.CaptionHeight;
                InitialCaptionWidth = settings.CaptionWidth;
                InitialSmCaptionHeight = settings.SmCaptionHeight;
                InitialSmCaptionWidth = settings.SmCaptionWidth;
                InitialAutoHideTrayIcons = settings.AutoHideTrayIcons;
                // Set only after all values are written, so the flag turns true only once the
                // snapshot is stored; if an earlier write throws, this call does not set it.
                InitialSettingsValid = true;

                // Flushes the cached initial-settings key, which holds both the values and the
                // validity flag.
                InitialSettingsRegistryKey.Flush();
            }
        }

        /// <summary>
        /// Writes the Twips in its registry string form; it does nothing when the Twips has no
        /// valid value, the key is null, or the value name is null or empty, leaving any existing
        /// entry in place.
        /// </summary>
        private static void SetTwipsValueInRegistry(RegistryKey key, string valueName, Twips twips)
        {
            if (twips.HasValidValue && key != null && !string.IsNullOrEmpty(valueName))
            {
                key.SetValue(valueName, twips.ToRegistryTwipsString());
            }
        }
    }
}
