/*
 * Looks up strings from the embedded U2M7720.Lang.Generic.U2M_7720 resources for the thread's
 * current UI culture, and exposes one shared instance through an instance property.
 */
using System.Text;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.Windows.Markup;
using HTC.Debug.Log;

namespace U2M7720.Lang.Generic
{
    public class U2M_7720
    {
        private static U2M_7720 localizedresources = new U2M_7720();

        public static string GetResourceString(string key)
        {
            if (typeof(U2M_7720).Assembly != null)
            {
                // Built anew on each call; GetString falls back to parent cultures and returns
                // null, not "", when the key is missing everywhere.
                ResourceManager iResManager = new ResourceManager("U2M7720.Lang.Generic.U2M_7720", typeof(U2M_7720).Assembly);
                if (iResManager != null)
                {
                    CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
                    return iResManager.GetString(key, culture);
                }
                else
                {
                    HTCDebug.LogReg("[GetResourceString]ResourceManager is null");
                }
            }

            return "";
        }

        public U2M_7720 Localizedresources
        {
            get
            {
                // Every instance returns the same static object.
                return localizedresources;
            }
        }
    }
}
