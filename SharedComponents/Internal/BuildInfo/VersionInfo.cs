namespace Tobii.Internal.BuildInfo
{
  using System;
  using Tobii;
  using System.Globalization;
  /// <summary>
  /// This class keeps track of all useful version-related information. The numbers
  /// in Major, Minor, Release are master numbers, manually controlled. The Build is
  /// auto-incremented by the build system, and can be trusted to increase after every
  /// build. FullBuildNumber is a simple concatenation of the BuildNumber and the Build.
  /// The Platform describes which architecture the build is targeted toward. Currently
  /// only x86. Lastly, the RevisionNumber value is the source control changelist number
  /// that this build was built from.
  /// 
  /// For final releases, increase Major, Minor and Release.
  /// </summary>
  internal static class VersionInfo
  {
    // Build-related information.
    public const String Major = "1";
    public const String Minor = "7";
    public const String Release = "12";
    public const String Build = "3346";
    public const String Prefix = "";
    public const String Postfix = "";
    public const String BuildDate = "2018-04-17";
    public const String BuildTime = "01:49";
    public const String RevisionNumber = "29889a53ce537618ca146aef43072006e593a684";
    public const String ChangeList = "29889a53ce537618ca146aef43072006e593a684";
    public const String Platform = "x86";
    public const String Configuration = "Release";
    public const String DeveloperBuildRevision = "65534";
    /// <summary>A string in the format: %Major%.%Minor%.%Release%.%Build%.</summary>
    /// <remarks>This is used, for example, in debug tracing. Do not change the format, or test issues will ensue.</remarks>
    public const String BuildName = "1.7.12.3346";

    public static string BuildNumber
    {
      get
      {
        return String.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", Major, Minor, Release);
      }
    }
    public static string AssemblyVersion
    {
      get
      {
        return BuildNumber;
      }
    }
    public static string FullBuildNumber
    {
      get
      {
        return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", BuildNumber, Build);
      }
    }
    /// <summary>This is for detecting when software is built on a local machine by a developer, and not an artifact from the build system.</summary>
    public static bool IsDeveloperBuild
    {
      get
      {
        return Build.Equals(DeveloperBuildRevision);
      }
    }

    public static string Version
    {
      get
      {
        return BuildNumber;
      }
    }
  }

    /// <summary>
    /// This class stores legal information about Tobii.
    /// </summary>
    internal static class CompanyInfo
    {
        public const String Company = "Tobii AB";
        public const String CopyrightRange = "2010-2013";

        public static string Copyright
        {
            get  
            {
                return String.Format(CultureInfo.InvariantCulture, "Copyright {0} {1}", Company, CopyrightRange);
            }
        }
    }
}
