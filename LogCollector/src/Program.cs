/*
 * Starts the log collector's Windows Forms window while allowing only one instance: a named mutex
 * detects a running copy, which is then brought to the front by its window title instead of
 * opening a second window.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

namespace LogCollector
{
    internal static class Program
    {
        private const int SW_SHOWNORMAL = 1;

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool mutexCreated;
            // mutexCreated is false when another process already holds a mutex with this name.
            Mutex mutex = new Mutex(true, "TELVATIXLogCollector", out mutexCreated);
            if (!mutexCreated)
            {
                ShowToFront("PririVia Enterprise Virtualization Management Log Collector");
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LogCollectorForm());
            // Keeps the mutex referenced until Run returns, so it is not collected and released
            // while the form is open.
            GC.KeepAlive(mutex);
        }

        public static void ShowToFront(String windowName)
        {
            // FindWindow matches the exact caption, so the running window is found only if its
            // title equals windowName.
            IntPtr hWnd = FindWindow(null, windowName);

            // Restore it first as ShowWindow and SetForegroundWindow don't do that
            ShowWindow(hWnd, SW_SHOWNORMAL);

            // Set as the foreground window
            SetForegroundWindow(hWnd);
        }
    }
}
