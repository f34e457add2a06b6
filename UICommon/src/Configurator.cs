/*
 * Holds default client settings and copies them onto list models and console objects. The
 * constructor sets the console defaults. IsAsync and ValidateServerCertificate keep their type
 * defaults here, so list models are set synchronous unless a subclass sets IsAsync.
 */
using System;
using VdcDAL;

namespace UI.Common
{
    public class Configurator
    {
        public bool IsAsync { get; protected set; }
        public Version SpiceVersion { get; protected set; }
        public int SpiceDefaultUsbPort { get; protected set; }
        public int SpiceDisableUsbListenPort { get; protected set; }
        public bool SpiceAdminConsole { get; protected set; }
        public bool SpiceFullScreen { get; protected set; }
        public ValidateServerCertificateEnum ValidateServerCertificate { get; protected set; }

        public Configurator()
        {
            SpiceVersion = new Version(4, 4);
            SpiceDefaultUsbPort = 32023;
            SpiceDisableUsbListenPort = 0;
            SpiceAdminConsole = true;
            SpiceFullScreen = false;
       }

        public virtual void Configure(SearchableListModel searchableListModel)
        {
            searchableListModel.IsAsync = IsAsync;
        }

        public virtual void Configure(ISpice spice)
        {
            // The USB listen port depends on a data-provider lookup: 32023 when USB is enabled by
            // default, otherwise SpiceDisableUsbListenPort, which is 0.
            bool isUsbEnabledByDefault = DataProvider.IsUSBEnabledByDefault();
            int usbPort = isUsbEnabledByDefault ? SpiceDefaultUsbPort : SpiceDisableUsbListenPort;
            spice.UsbListenPort = usbPort;
            spice.DesiredVersion = SpiceVersion;
            spice.AdminConsole = SpiceAdminConsole;
            spice.FullScreen = SpiceFullScreen;
        }
    }
}
