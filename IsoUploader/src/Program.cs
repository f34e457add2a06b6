// Start of the ISO uploader: opens its window (frmMain) and runs it.
using System;
using System.Windows.Forms;

namespace IsoUploader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
