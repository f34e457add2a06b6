using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity;
using System.Text;
using VdcDAL;

namespace UI.Common
{
    /// <summary>
    /// Host information.
    /// </summary>
    public class HostInfo
    {
        /// <summary>
        /// Gets or sets the host name.
        /// </summary>
        /// <value>The host name.</value>
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the OS version.
        /// </summary>
        /// <value>The OS version.</value>
        public string OSVersion { get; set; }

        /// <summary>
        /// Gets or sets the VDSM version.
        /// </summary>
        /// <value>The VDSM version.</value>
        public string VDSMVersion { get; set; }
    }

    /// <summary>
    /// About model.
    /// </summary>
    public class AboutModel : Model
    {
        /// <summary>
        /// Gets the list of hosts.
        /// </summary>
        public IEnumerable Hosts { get; private set; }

        /// <summary>
        /// Gets the VDC version.
        /// </summary>
        /// <value>The VDC version.</value>
        public string VdcVersion { get; private set; }

        /// <summary>
        /// Gets or sets the copy to clipboard command.
        /// </summary>
        /// <value>The copy to clipboard command.</value>
        public UICommand CopyToClipboardCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutModel" /> class.
        /// </summary>
        public AboutModel()
        {
            // The version line includes " and Desktops" only when the license reports desktops.
            VdcVersion = string.Format("Corvale Manager for Servers{0}: {1}", DataProvider.IsLicenseHasDesktops() ? " and Desktops" : string.Empty, DataProvider.GetVdcVersion().GetFriendlyVersion());

            string nullString = null;
            // Hosts is a deferred LINQ query. GetHostList runs again each time Hosts is
            // enumerated, by the view and again when copying.
            Hosts = from a in DataProvider.GetHostList()
                    select new HostInfo
                    {
                        // The colon is appended here so the clipboard line reads "name:" followed
                        // by its versions.
                        HostName = a.vds_name + ":",
                        OSVersion = !string.IsNullOrEmpty(a.host_os) ? "OS Version - " + a.host_os : nullString,
                        VDSMVersion = a.Version.FullVersion != null ? "VDSM Version - " + a.Version.FullVersion.GetFriendlyVersion() + " " + a.Version.BuildName : nullString
                    };

            // The title set here is the button caption shown to the user.
            CopyToClipboardCommand = new UICommand(CopyToClipboard) { Title = "Copy to Clipboard" };
        }

        /// <summary>
        /// Copy to clipboard handler.
        /// </summary>
        void CopyToClipboard()
        {
            string data = BuildClipboardData();
            CopyToClipboard(data);
        }

        string BuildClipboardData()
        {
            StringBuilder sb = new StringBuilder();
            // The trailing empty AppendLine leaves a blank line between the product version and
            // the host list.
            sb.AppendLine(VdcVersion).AppendLine();
            sb.AppendLine("Corvale Hypervisor Hosts:");
            // Enumerating Hosts here re-queries the host list, so the copied text can differ from
            // what is on screen.
            foreach (HostInfo host in Hosts)
            {
                // Each host becomes one tab-separated line. A null OS or VDSM version prints as an
                // empty field.
                sb.AppendFormat("\t{0}\t{1}\t{2}", host.HostName, host.OSVersion, host.VDSMVersion).AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Copies the specified data to clipboard.
        /// </summary>
        /// <param name="data">The data.</param>
        protected virtual void CopyToClipboard(string data)
        {
        }
    }
}
