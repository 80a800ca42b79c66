using System.Globalization;

namespace Tobii.Internal.BuildInfo
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("BuildInfo.tt", "10.0.0.0")]
    internal static class VersionInfo
    {
        public const string Major    = "2";
        public const string Minor    = "5";
        public const string Release  = "1";
        public const string Build    = "184";
        
        public const string Prefix = "";
        public const string Postfix = "";

        public const string BuildDate            = "2018-04-20";
        public const string BuildTime            = "10:36";

        public const string RevisionNumber = "a4e8a8cc30f23a441a43dd2cd0c2125b5b071653";
        public const string ChangeList = "a4e8a8cc30f23a441a43dd2cd0c2125b5b071653";

        public const string Platform                = "x86";
        public const string Configuration           = "Release";
        public const string DeveloperBuildRevision  = "65534";

        public const string BuildName = "2.5.1.184";

        public static string BuildNumber
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", Major, Minor, Release); }
        }

        public static string AssemblyVersion
        {
            get { return BuildNumber; }
        }

        public static string FullBuildNumber
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", BuildNumber, Build); }
        }

        public static bool IsDeveloperBuild
        {
            get { return Build.Equals(DeveloperBuildRevision); }
        }

        public static string Version
        {
            get { return BuildNumber; }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("BuildInfo.tt", "10.0.0.0")]
    internal static class CompanyInfo
    {
        public const string Company = "Example Company";
        public const string CopyrightRange = "2010-2013";

        public static string Copyright
        {
            get { return string.Format(CultureInfo.InvariantCulture, "Copyright {0} {1}", Company, CopyrightRange); }
        }
    }
}
