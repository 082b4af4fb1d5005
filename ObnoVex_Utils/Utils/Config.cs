using System.Configuration;
using System.Globalization;

namespace ObnoVex_Utils.Utils
{
    /// <summary>
    /// Reads the appSettings of the running program's config file.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Value of the key, or null when the key is absent.
        /// </summary>
        public static string ReadString(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// Value of the key as an integer; fails when the key is absent or not an integer.
        /// </summary>
        public static int ReadInt(string key)
        {
            return int.Parse(ReadString(key), CultureInfo.InvariantCulture);
        }
    }
}
