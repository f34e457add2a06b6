using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace LogCollector
{
    /// <summary>
    /// The log collector's window (Program.cs runs it): the user lists the hosts, names the output
    /// folder and picks the collectors; Collect runs the chosen collectors of HostLogCollector.cs one
    /// after the other on a thread of their own and shows what they write.
    /// </summary>
    public partial class LogCollectorForm : Form, IOutputCallBack
    {
        // The newest entries taken from each event log, and the seconds msinfo32 may run.
        private const int NumOfEventLogs = 1000;
        private const int MsInfoTimeout = 300;

        private readonly List<ServerInfo> mServers = new List<ServerInfo>();

        public LogCollectorForm()
        {
            InitializeComponent();
            cmbAuthMethod.DataSource = Enum.GetValues(typeof(ServerInfo.AuthMethod));
        }

        public void output(string message)
        {
            // The collectors write from the collecting thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(output), message);
                return;
            }
            txtOutput.AppendText(message + Environment.NewLine);
        }

        private void btnAddHost_Click(object sender, EventArgs e)
        {
            // For a key logon the collector reads the key file from user_name and its password from key_pass.
            ServerInfo server = new ServerInfo();
            server.server_name = txtName.Text;
            server.server_host_name = txtHostName.Text;
            server.server_port = (int)numPort.Value;
            server.user_name = txtUser.Text;
            server.key_pass = txtPassword.Text;
            server.auth_method = (ServerInfo.AuthMethod)cmbAuthMethod.SelectedItem;
            mServers.Add(server);
            lstHosts.Items.Add(new ListViewItem(new string[] { server.server_name, server.server_host_name,
                server.server_port.ToString(), server.user_name, server.auth_method.ToString() }));
        }

        private void btnRemoveHost_Click(object sender, EventArgs e)
        {
            if (lstHosts.SelectedIndices.Count > 0)
            {
                int index = lstHosts.SelectedIndices[0];
                mServers.RemoveAt(index);
                lstHosts.Items.RemoveAt(index);
            }
        }

        private void btnCollect_Click(object sender, EventArgs e)
        {
            string outputDir = txtOutputDir.Text;
            try
            {
                Directory.CreateDirectory(outputDir);
            }
            catch (Exception ex)
            {
                output(String.Format("ERROR: Output folder '{0}': {1}", outputDir, ex.Message));
                return;
            }

            string connectionString = ConfigurationManager.ConnectionStrings["VdcDbConnection"].ConnectionString;
            List<ICollectable> collectors = new List<ICollectable>();
            if (chkFiles.Checked)
                collectors.Add(new TelvatixFileCollector(this, outputDir));
            if (chkDbBackup.Checked)
                collectors.Add(new TelvatixDbCollector(this, outputDir, connectionString));
            if (chkDbLocale.Checked)
                collectors.Add(new TelvatixDbLocaleCollector(this, outputDir, connectionString));
            if (chkEventLogs.Checked)
                collectors.Add(new TelvatixEventLogCollector(this, outputDir, NumOfEventLogs));
            if (chkMsInfo.Checked)
                collectors.Add(new MsInfoLogCollector(this, outputDir, ConfigurationManager.AppSettings["MsInfoPath"], MsInfoTimeout));
            if (chkHosts.Checked)
                foreach (ServerInfo server in mServers)
                    collectors.Add(new VDSCollector(this, outputDir, server));

            btnCollect.Enabled = false;
            Thread collect = new Thread(delegate()
            {
                foreach (ICollectable collector in collectors)
                {
                    collector.collect();
                }
                output(String.Format("INFO: Done collecting into '{0}'", outputDir));
                BeginInvoke(new Action(delegate() { btnCollect.Enabled = true; }));
            });
            collect.IsBackground = true;
            collect.Start();
        }
    }
}
