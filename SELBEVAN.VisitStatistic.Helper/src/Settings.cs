/*
 * Exposes app-setting values as read-only static properties, each getter calling
 * ConfigurationHelper.GetValueFromAppSettings with a key and a default value, so every read goes
 * through the helper and nothing is stored in this class.
 */
using Configuration;

namespace SELBEVAN.VisitStatistic.Helper
{
    public static class Settings
    {
        public static bool LoggingEnabled
        {
            get
            {
                // Uses false as the default value, so logging stays off unless the setting
                // supplies otherwise.
                return ConfigurationHelper.GetValueFromAppSettings<bool>("EnableLogging", false);
            }
        }

        public static string HeaderLoggerName
        {
            get
            {
                return ConfigurationHelper.GetValueFromAppSettings<string>("HeaderLoggerName", "HeaderDataLogger");
            }
        }

        public static bool LogRoamingOnly
        {
            get
            {
                // The default here is true, whereas the EnableLogging default is false.
                return ConfigurationHelper.GetValueFromAppSettings<bool>("LogRoamingOnly", true);
            }
        }

        public static string LoginAPIURL
        {
            get
            {
                // Each value is passed as a typed generic argument, so the helper's conversion
                // decides the returned type.
                return ConfigurationHelper.GetValueFromAppSettings<string>("LoginAPIURL", "https://login.obmeno.example/api/");
            }
        }

        public static string WebSsoCookieName
        {
            get
            {
                return ConfigurationHelper.GetValueFromAppSettings<string>("WebSsoCookieName", "OBMENOWebSSO");
            }
        }

        public static string FakeStatisticTdIdCookieName
        {
            get
            {
                return ConfigurationHelper.GetValueFromAppSettings<string>("FakeStatisticTdIdCookieName", "OBMENOFakeStatisticTdId");
            }
        }
    }
}
