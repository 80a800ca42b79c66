using System.Linq;
using System.Globalization;
using System.Security;

namespace Tobii.Internal.BuildInfo
{
    /**
    * This class contains information about the company.
    * 
    * Copyright information etc. can be found in this class.
    */
    internal static class CompanyInfo
    {
        /**
        * The name of the company.
        */
        public const string Company = "Tobii AB";

        /**
        * This string holds the year range of the copyright statement.
        * Example: "2007-2011"
        */
        public const string CopyrightRange = "2010-2013";

        /**
        * This string holds the copyright entry.
        * 
        * This entry will contain the data from the two previous
        * strings (Company and CopyrightRange). It will also contain the word
        * "Copyright" in it.
        */
        public static string Copyright
        {
            get
            {
                return
                    string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} {1} {2}",
                    "Copyright",
                            Company,
                                CopyrightRange);
            }
        }
    }
}
