// Start of the configuration tool: opens its window (Form1) and runs it.
using System;
using System.Windows.Forms;

namespace ConfigureVDC
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
