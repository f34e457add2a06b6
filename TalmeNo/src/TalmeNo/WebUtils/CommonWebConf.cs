using System;
using static VdcUtils.Config;
using VdcUtils;

namespace TalmeNo.WebUtils
{
    /// <summary>
    /// Handles the reading of the Web.Config file
    /// </summary>
    public static class CommonWebConf
    {
        /// <summary>
        /// the key for the Application.
        /// in here is placed the default UsbFilter
        /// </summary>
        public static string ApplicationDefaultUsbFilter = "DefaultUsbFilter";

        /// <summary>
        /// the key for the Application.
        /// in here is placed an array that represents a dictionary of all
        /// error codes messages
        /// </summary>
        public static string ApplicationWebErrorTranslator = "WebErrorTranslator";

        /// <summary>
        /// the default usb port
        /// </summary>
        public static int SpiceDefaultUsbPort
        {
            get
            {
                // The port defaults to 32032 when the setting is missing.
                return ConfigUtils.getIntValue("SpiceDefaultUsbPort", 32032);
            }
        }

        /// <summary>
        /// the usb port to disable usb redirections
        /// </summary>
        public static int SpiceDisableUsbListenPort
        {
            get
            {
                // The default is 0.
                return ConfigUtils.getIntValue("SpiceDisableUsbListenPort", 0);
            }
        }

        public static bool SpiceFullScreen
        {
            get
            {
                return ConfigUtils.getBoolValue("SpiceFullScreen", true);
            }
        }

        public static bool SpiceAdminConsole
        {
             get
            {
                return ConfigUtils.getBoolValue("SpiceAdminConsole", true);
            }
        }

        /// <summary>
        /// a default xml describes which Usb device will be blocked from the client
        /// </summary>
        public static string SpiceUsbFilterFilePath
        {
            get
            {
                string path = ConfigUtils.getStringValue("SpiceUsbFilterFilePath", @"Consoles\Spice\USBFilter.txt");
                // Joined by plain concatenation, so this relies on BaseDirectory ending in a
                // separator and on a relative path; an absolute configured path would be glued
                // onto the base directory.
                return AppDomain.CurrentDomain.BaseDirectory + path;
            }
        }

        /// <summary>
        /// the default usb filter string (incase the xml is not readable)
        /// </summary>
        public static string SpiceDefaultUsbFilter
        {
            get
            {
                // Used when the filter file cannot be read; five comma-separated fields.
                return ConfigUtils.getStringValue("SpiceDefaultUsbFilter", @"-1,-1,-1,-1,0");
            }
        }

        /// <summary>
        /// the web service that handels the management of version number,
        /// usb filter and etc...
        /// </summary>
        public static string SpiceWebServiceRelativePath
        {
            get
            {
                // Relative to the site, so the caller has to resolve it against the application
                // root.
                return ConfigUtils.getStringValue("SpiceWebServicePath", @"Consoles/Spice/SpiceMenuService.asmx");
            }
        }

        public static string SpiceVersion
        {
            get
            {
                // A comma-separated four-part version string, not dot-separated.
                return ConfigUtils.getStringValue("SpiceVersion", @"1,0,0,0");
            }
        }

        /// <summary>
        /// Session keys; every class here reads the user and the backend flag through these names.
        /// </summary>
        public static string SessionVdcUser = "VdcUser";
        public static string SessionIsoIdToIsoName = "IsoIdToIsoName";
        public static string SessionDontAccessBackend = "DontAccessBackend";
    }
}
