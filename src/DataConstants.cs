/*
 * Loads three appSettings values into static properties, which keep their defaults (null, 0 and
 * false) until InitializeFromWebAppConfig runs.
 */
using System.Configuration;
using System.Globalization;

namespace IXVEVO.Selbelia.Web.Common
{
    public static class DataConstants
    {
        public static string TokenUrl { get; private set; }
        public static double AccessTokenExpiryTimeInMins { get; private set; }
        public static bool EnableApiDocumentation { get; private set; }

        public static void InitializeFromWebAppConfig()
        {
            var settings = ConfigurationManager.AppSettings;
            TokenUrl = settings["TokenUrl"];
            // A missing key makes Parse throw, and the invariant culture reads "1.5" as 1.5
            // whatever the server's locale.
            AccessTokenExpiryTimeInMins = double.Parse(settings["AccessTokenExpiryTimeInMins"], CultureInfo.InvariantCulture);
            EnableApiDocumentation = bool.Parse(settings["EnableApiDocumentation"]);
        }
    }
}
