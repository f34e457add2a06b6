/*
 * Host and RelativePath are each worked out once from the browser source URI and then cached. The
 * dispatcher handler swallows COM exceptions.
 */
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System;
namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static string host;
        public static string Host
        {
            get
            {
                if (string.IsNullOrEmpty(host))
                {
                    host = "localhost";
                    if (!BrowserInteropHelper.Source.IsFile)
                    {
                        host = BrowserInteropHelper.Source.Host;
                    }
                }
                return host;
            }
        }
        private static string relativePath;
        public static string RelativePath
        {
            get
            {
                if (string.IsNullOrEmpty(relativePath))
                {
                    var current = BrowserInteropHelper.Source.AbsoluteUri;
                    relativePath = current.Remove(current.LastIndexOf('/') + 1);
                }
                return relativePath;
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MainWindow.Title = "PririVia Enterprise Virtualization Manager";
        }

        /// <summary>
        /// Only COMException is marked handled. Any other exception keeps going as unhandled.
        /// </summary>
        private void App_OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Catching the COM Exception to prevent an unhandled exception.
            if (e.Exception is COMException)
                e.Handled = true;
        }
    }
}
