using System;
using System.Resources;
using System.Threading;
using System.Globalization;
using Microsoft.Phone.Controls;
using System.Text;

namespace U2M7720
{
    /// <summary>
    /// Looks up resource strings by key for the current UI culture.
    /// </summary>
    public class LocalizedStrings
    {
        /// <summary>
        /// Create a member of type AppResources in ViewModel class
        /// </summary>
        private static U2M_7720 localizedresources = new U2M_7720();

        /// <summary>
        /// Getting the value of the string with key from the resources. 
        /// </summary>
        /// <param name="key">string</param>
        /// <returns>string</returns>
        public static string GetResourceString(string key)
        {
            // A new ResourceManager is created on every call, so repeated lookups cost a new
            // manager each time.
            if (typeof(U2M_7720).Assembly != null)
            {
                string resourceName = "U2M7720.Lang.Generic.U2M_7720";
                ResourceManager resourceManager = new ResourceManager(resourceName, typeof(U2M_7720).Assembly);
                if (resourceManager != null)
                {
                    CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
                    // Returns null when the key is missing, not String.Empty.
                    return resourceManager.GetString(key, ci);
                }
                else
                {
                    HTCDebug.LogReg("[GetResourceString]ResourceManager is null");
                }
            }
            // Reached only when the lookup above could not run.
            return String.Empty;
        }

        private U2M_7720 Localizedresources
        {
            get
            {
                return localizedresources;
            }
        }
    }
}
