using System;
using System.Linq;
using System.Globalization;

namespace Tobii.Internal.BuildInfo
{
    /**
    * This class contains information about the version of the build.
    * 
    * Version strings etc. can be found in this class.
    */
    internal static class VersionInfo
    {
        /**
        * The major version.
        * String is here so that the build information can compare against
        * version numbers.
        */
        public const string Major = "2";

        /**
        * The minor version.
        * String is here so that the build information can compare against
        * version numbers.
        */
        public const string Minor = "5";

        /**
        * The release number.
        * String is here so that the build information can compare against
        * version numbers.
        */
        public const string Release = "1";

        /**
        * Tha number of the build.
        * String is here so that the build information can compare against
        * version numbers.
        */
        public const string Build = "184";

        /**
        * The prefix.
        * Usually not used during the build.
        */
        public const string Prefix = "";

        /**
        * The postfix.
        * Usually not used during the build.
        */
        public const string Postfix = "";

        /**
        * The build date.
        */
        public const string BuildDate = "2018-04-20";

        /**
        * The build time.
        */
        public const string BuildTime = "10:36";

        /**
        * A number that indentifies the source control revision.
        */
        public const string RevisionNumber = "a4e8a8cc30f23a441a43dd2cd0c2125b5b071653";

        /**
        * A string that identifies the change list.
        */
        public const string ChangeList = "a4e8a8cc30f23a441a43dd2cd0c2125b5b071653";

        /**
        * A string that identifies the platform that was building
        * (such as X86 or X64).
        */
        public const string Platform = "x86";

        /**
        * A string that identifies the configuration used when
        * building (such as Release or Debug).
        */
        public const string Configuration = "Release";

        /**
        * A number specifying the build number for a developer build.
        */
        public const string DeveloperBuildRevision = "65534";

        /**
        * This string holds the entire build number of the assembly.
        * 
        * This entry will contain the data from the strings
        * Major, Minor, Release and Build.
        */
        public const string BuildName = Major + "." + Minor + "." + Release + "." + Build;

        /**
        * This string holds the build number of the build, not including
        * the number of the build.
        */
        public static string BuildNumber
        {
            get
            {
                return
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}.{1}.{2}",
                                VersionInfo.Major,
                                    VersionInfo.Minor,
                                        VersionInfo.Release);
                
            }
        }

        /**
        * This specifies the version that is to be used for
        * the assembly itself.
        */
        public static string AssemblyVersion
        {
            get
            {
                return BuildNumber;
            }
        }

        /**
        * A string specifying the full build number.
        */
        public static string FullBuildNumber
        {
            get
            {
                return string.Format(
                    CultureInfo.InvariantCulture, "{0}.{1}", BuildNumber, Build);
            }
        }

        /**
        * A value specifying the build this build is developer build or not.
        */
        public static bool IsDeveloperBuild
        {
            get
            {
                return Build.Equals(DeveloperBuildRevision);
            }
        }

        /**
         * A string specifying the build number.
         */
        public static string Version
        {
            get
            {
                return BuildNumber;
            }
        }
    }
}
