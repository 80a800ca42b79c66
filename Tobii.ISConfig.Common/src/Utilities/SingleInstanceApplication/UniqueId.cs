/*
 * Holds three fixed identifier strings, one constant per named application. Being const, they are
 * compiled into callers as literals.
 */
namespace Tobii.ISConfig.Common.Utilities.SingleInstanceApplication
{
    public static class UniqueId
    {
        public const string Notifier          = @"83F5AC51-2D56-4221-808E-9CD7FA93DFA4";
        public const string ConfigurationGuide = @"21E75FA3-A721-429D-BDAA-610D4AED6BE6";
        public const string InstallationGuide =  @"7167D5FF-A80A-4BB9-83C2-FD24FA20F9AF";
    }
}
