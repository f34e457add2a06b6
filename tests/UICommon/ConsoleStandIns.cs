// Stand-ins for the WPF client's console controls (UIWPFClient's Spice, Vnc and Rdp wrap ActiveX clients that
// this machine has not): the VM tab's console models resolve them from the container when a VM is
// selected, as Shell registers them. They keep what the models set; no console is opened here.
using System;
using UI.Common;

namespace Tests.UICommon
{
    public class SpiceStandIn : ISpice
    {
        public bool IsInstalled { get { return true; } }
        public Version CurrentVersion { get { return DesiredVersion; } }
        public Version DesiredVersion { get; set; }
        public void Install() { }
        public int UsbListenPort { get; set; }
        public bool AdminConsole { get; set; }
        public bool FullScreen { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public int SecurePort { get; set; }
        public string Password { get; set; }
        public int NumberOfMonitors { get; set; }
        public string GuestHostName { get; set; }
        public string SslChanels { get; set; }
        public string CipherSuite { get; set; }
        public string HostSubject { get; set; }
        public string TrustStore { get; set; }
        public string Title { get; set; }
        public string HotKey { get; set; }
        public string[] LocalizedStrings { get; set; }
        public string Menu { get; set; }
        public string GuestID { get; set; }
        public event EventHandler<ErrorCodeEventArgs> Disconnected { add { } remove { } }
        public event EventHandler<SpiceMenuItemEventArgs> MenuItemSelected { add { } remove { } }
        public void Connect() { throw new NotSupportedException("no console client on this machine"); }
    }

    public class VncStandIn : IVnc
    {
        public string Title { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public string Password { get; set; }
        public void Connect() { throw new NotSupportedException("no console client on this machine"); }
    }

    public class RdpStandIn : IRdp
    {
        public string Address { get; set; }
        public string GuestID { get; set; }
        public void Connect() { throw new NotSupportedException("no console client on this machine"); }
    }
}
