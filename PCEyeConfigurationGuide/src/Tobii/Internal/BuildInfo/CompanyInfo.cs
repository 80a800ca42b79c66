using System;
using System.Globalization;

namespace Tobii.Internal.BuildInfo
{
    internal static class CompanyInfo
    {
        public const string Company = "Tobii AB";
        public const string CopyrightRange = "2010-2013";

        public static string Copyright
        {
            // InvariantCulture keeps the text the same whatever the current culture is.
            get { return String.Format(CultureInfo.InvariantCulture, "Copyright {0} {1}", Company, CopyrightRange); }
        }
    }
}
