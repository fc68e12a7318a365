/*
 * Returns one value from the appSettings section by key, or null when the key is absent.
 */
using System.Configuration;

namespace DashboardDataDTO
{
    public class DashboardConfiguration
    {
        public static string GetConfigSetting(string key)
        {
            return ConfigurationSettings.AppSettings[key];
        }
    }
}
