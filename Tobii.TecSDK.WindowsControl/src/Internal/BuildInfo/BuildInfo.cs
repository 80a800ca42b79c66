using System.Globalization;

namespace Tobii.Internal.BuildInfo {
    internal static class VersionInfo {
        public const string Major = "2";
        public const string Minor = "6";
        public const string Release = "8";
        public const string Build = "1272";
        public const string Prefix = "";
        public const string Postfix = "";
        public const string BuildDate = "2018-04-17";
        public const string BuildTime = "01:32";
        public const string RevisionNumber = "64f4275c698bc6e404a4d24748ab0f6e730db4b7";
        public const string ChangeList = "64f4275c698bc6e404a4d24748ab0f6e730db4b7";
        public const string Platform = "x86";
        public const string Configuration = "Release";

        public const string DeveloperBuildRevision = "65534";

        public const string BuildName = Major + "." + Minor + "." + Release + "." + Build;

        public static string BuildNumber {
            get {
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", Major, Minor, Release);
            }
        }

        public static string AssemblyVersion => BuildNumber;

        public static string FullBuildNumber {
            get {
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", BuildNumber, Build);
            }
        }

        public static bool IsDeveloperBuild {
            get {
                return Build.Equals(DeveloperBuildRevision);
            }
        }

        public static string Version { get { return BuildNumber; } }
    }

    internal static class CompanyInfo {
        public const string Company = "Tobii AB";
        public const string CopyrightRange = "2010-2013";
        public static string Copyright {
            get {
                return string.Format(CultureInfo.InvariantCulture, "Copyright {0} {1}", Company, CopyrightRange);
            }
        }
    }
}
