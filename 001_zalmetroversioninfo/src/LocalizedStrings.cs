using System.Globalization;
using System.Resources;
using System.Threading;

namespace zalmetro.versioninfo
{
    /// <summary>
    /// Gives access to the localized strings of the version info control
    /// </summary>
    public class LocalizedStrings
    {
        /// <summary>
        /// The single instance is shared by every LocalizedStrings object, so binding through
        /// Localizedresources always sees the same control.
        /// </summary>
        private static zalmetroVersionInfo localizedresources = new zalmetroVersionInfo();

        public LocalizedStrings()
        {
        }

        public zalmetroVersionInfo Localizedresources
        {
            get { return localizedresources; }
        }

        /// <summary>
        /// Looks up a localized string for the current UI culture
        /// </summary>
        /// <param name="key">name of the resource</param>
        /// <returns>the localized string, or an empty string</returns>
        public static string GetResourceString(string key)
        {
            // This check only guards building the manager. A key missing from the resources still
            // reaches GetString, which then returns null rather than the empty string below.
            if (typeof(zalmetroVersionInfo).Assembly != null)
            {
                ResourceManager resourceManager = new ResourceManager("zalmetro.versioninfo.Lang.Generic.zalmetroVersion_Info", typeof(zalmetro.versioninfo.Lang.Generic.zalmetroVersion_Info).Assembly);
                if (resourceManager != null)
                {
                    // The culture is read on every call, so a UI culture change applies from the
                    // next lookup.
                    CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
                    return resourceManager.GetString(key, culture);
                }
            }
            return "";
        }
    }
}
