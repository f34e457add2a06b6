using System;

namespace UI.Common
{
    /// <summary>
    /// SPICE console client; the configurator and the console model set its options, then Connect
    /// opens the session. Disconnected carries the client's error code, MenuItemSelected the id of
    /// the chosen menu item.
    /// </summary>
    public interface ISpice
    {
        bool IsInstalled { get; }
        Version CurrentVersion { get; }
        Version DesiredVersion { get; set; }
        void Install();

        int UsbListenPort { get; set; }
        bool AdminConsole { get; set; }
        bool FullScreen { get; set; }

        string Host { get; set; }
        int Port { get; set; }
        int SecurePort { get; set; }
        string Password { get; set; }
        int NumberOfMonitors { get; set; }
        string GuestHostName { get; set; }
        string SslChanels { get; set; }
        string CipherSuite { get; set; }
        string HostSubject { get; set; }
        string TrustStore { get; set; }
        string Title { get; set; }
        string HotKey { get; set; }
        string[] LocalizedStrings { get; set; }
        string Menu { get; set; }
        string GuestID { get; set; }

        event EventHandler<ErrorCodeEventArgs> Disconnected;
        event EventHandler<SpiceMenuItemEventArgs> MenuItemSelected;

        void Connect();
    }
}
