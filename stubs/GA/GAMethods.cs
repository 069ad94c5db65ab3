// STAND-IN: the analytics library (GA.dll) the sync tool calls before it posts a usage event. The check follows
// the opt-in the installer writes; the content holds the values it is given. Nothing here sends anything.
using System.Collections.Generic;
using System.Net.Http;
using Microsoft.Win32;

namespace GA
{
    public static class GAMethods
    {
        /// <summary>True only when the installer recorded OptIn "TRUE" (HKLM, 32-bit view, SOFTWARE\NorleLor\CADD\Analytics).</summary>
        public static bool sendAnalyticsCheck()
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\NorleLor\CADD\Analytics"))
            {
                return key != null && (key.GetValue("OptIn", "") as string) == "TRUE";
            }
        }

        public static HttpContent getHTTPvalue(string version, string trackingID, string hitType, string appStandard, string appName, string appVersion, string screenName)
        {
            return new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "version", version },
                { "trackingID", trackingID },
                { "hitType", hitType },
                { "appStandard", appStandard },
                { "appName", appName },
                { "appVersion", appVersion },
                { "screenName", screenName }
            });
        }
    }
}
