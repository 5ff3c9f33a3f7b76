using System;
using System.Configuration;
using System.Globalization;

namespace Configuration
{
    public static class ConfigurationHelper
    {
        /// <summary>
        /// Reads the key from app settings on every call; defaultValue is returned when the key is
        /// absent, else the value converted to T.
        /// </summary>
        public static T GetValueFromAppSettings<T>(string key, T defaultValue)
        {
            var value = ConfigurationManager.AppSettings[key];
            if (value == null)
                return defaultValue;

            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
