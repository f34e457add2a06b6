/*
 * Opens the Remote Desktop client (mstsc) aimed at the configured address.
 */
using System;
using System.Diagnostics;
using System.Text;
using UI.Common;

namespace UI.WPFClient {
    public class Rdp : IRdp {
        public string Address { get; set; }
        public string GuestID { get; set; }

        public void Connect() {
            StringBuilder arguments = new System.Text.StringBuilder();
            // A null address becomes empty, and quotes are stripped so the value stays inside
            // /v:"…"; for example, a"b gives /v:"ab".
            arguments.AppendFormat(" /v:\"{0}\"", (Address ?? string.Empty).Replace("\"", string.Empty));
            // Returns once the process is launched, without waiting for it.
            Process.Start("mstsc", arguments.ToString());
            return;
        }
    }
}
