namespace UI.Common
{
    /// <summary>
    /// VNC console client; set the host, port, password and title before connecting.
    /// </summary>
    public interface IVnc
    {
        string Title { get; set; }
        string Host { get; set; }
        int Port { get; set; }
        string Password { get; set; }
        void Connect();
    }
}
