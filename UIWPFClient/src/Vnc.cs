/*
 * Starts the viewer executable found in the application's base directory. Its command line holds
 * host::port, the password, and options that hide the toolbar and status bar, with values quoted.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using UI.Common;

namespace UI.WPFClient
{
    public class Vnc : IVnc
    {
        public string Title { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public string Password { get; set; }

        public void Connect()
        {
            var sb = new StringBuilder("/notoolbar ");
            sb.AppendFormat(" {0}::{1}", QuoteArgument(Host), Port);
            sb.AppendFormat(" /password {0}", QuoteArgument(Password));
            sb.Append(" /nostatus");
            Process.Start(AppDomain.CurrentDomain.BaseDirectory + "vncviewer.exe", sb.ToString());
        }

        private static string QuoteArgument(string value)
        {
            // Null or empty values go through unquoted, which leaves a blank argument.
            if (string.IsNullOrEmpty(value))
                return value;
            // Doubles any backslashes before a quote and escapes the quote, so ab"c becomes ab\"c.
            var escaped = Regex.Replace(value, @"(\\*)""", "$1$1\\\"");
            // Doubles trailing backslashes so they don't escape the closing quote: C:\d\ becomes
            // C:\d\\.
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }
    }
}
