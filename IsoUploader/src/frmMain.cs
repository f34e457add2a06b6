/*
 * Copies chosen local image files to a storage domain on a remote host over SSH and SFTP, reading
 * its connection details from a configuration file and a SQL Server database. At startup the form
 * loads the configuration and connection string, then fills the combo box with storage domains
 * from the database; selecting one sets _item, which every later step reads. The Upload button
 * starts a background thread that totals the file sizes, connects and checks free disk space, then
 * stages each file in a temporary host directory and moves it into the domain path. Tools images
 * named in the new format also get a version row in the database. Worker-thread code reaches
 * controls only through Invoke-based helpers, and the wrapper's callbacks return command output
 * through _lastMessage and _event.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DBUtils;
using VdcBackendUtils;
using Tamir.SharpSsh;

namespace IsoUploader
{
	public partial class frmMain : Form, IVdsInstallCallBack
	{
		/// <summary>
		/// Queued files, keyed by the full local path that is also the item's Text, so re-adding
		/// the same path is ignored and removal can look items up by Text.
		/// </summary>
		protected Dictionary<string, ListViewItem> _files = new Dictionary<string, ListViewItem>();
		protected string _vdcDbConnectionString;
		protected Configuration _configuration;
		/// <summary>
		/// _lastMessage and _event form a handoff: AddMessage stores the wrapper's output and
		/// signals, and HostHasFreeSpace waits on the signal before parsing the text.
		/// </summary>
		protected string _lastMessage = string.Empty;
		protected AutoResetEvent _event = new AutoResetEvent(false);
		protected DBUtils.DBUtils _dbUtils = new DBUtils.DBUtils();
		protected const string DefaultUserName = "root";
		protected const string RhevMangerConfiguration = "RHEVManager.exe.config";
		/// <summary>
		/// Sum in bytes of the queued files that exist locally, compared against the host's free
		/// space before any upload starts.
		/// </summary>
		protected long _isoTotalSize = 0;
		/// <summary>
		/// Storage domain chosen in the combo box; it supplies host address, user, host type and
		/// target path for the whole upload.
		/// </summary>
		protected StorageItem _item = null;
		private Thread _uploadFilesThread;
		/// <summary>
		/// Anchored new tools name: prefix ending in an underscore, a cluster version of two to
		/// four dotted numbers, and a numeric tools version, e.g. "abc_3.0_12.iso" gives prefix
		/// "abc_", cluster_version "3.0", tools_version "12".
		/// </summary>
		private const string _newToolsRegexString = @"^(?<prefix>([^_]+)_)(?<cluster_version>((\d+\.){1,3}\d+))_(?<tools_version>(\d+)).iso$";
		/// <summary>
		/// Looser, unanchored form tried only when the new pattern fails; e.g. "abc_3_12.iso" fails
		/// the new pattern (no dot in the version) but matches here with cluster_version "3".
		/// </summary>
		private const string _oldToolsRegexString = @"(?<prefix>([^_]+)_)(?<cluster_version>([^_]+))_(?<tools_version>([^.]+))";
		protected SshTransferProtocolBase _sftp;
		protected long _fileLength;
		private string _isoFilePrefix = null;
		/// <summary>
		/// Fetched from the database on first use and cached; an empty or null result is fetched
		/// again on each read. The value is compared with the regex prefix group, which includes
		/// the trailing underscore.
		/// </summary>
		private string IsoFilePrefix
		{
			get
			{
				if (string.IsNullOrEmpty(_isoFilePrefix))
				{
					_isoFilePrefix = _dbUtils.GetConfigValue(_vdcDbConnectionString, VdcUtils.ConfigValues.GuestToolsSetupIsoPrefix.ToString(), "general");
				}

				return _isoFilePrefix;
			}
		}

		public frmMain()
		{
			InitializeComponent();

			// A thrown exception stops construction after the message box; a false result skips
			// the database test, which only reports failure through its own message box.
			bool success = false;
			try
			{
				success = LoadConfiguration();
			}
			catch
			{
				MessageBox.Show(this, "Error loading configuration file,\n Iso Uploader will not work properly", "Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (success)
			{
				success = TestDbConnection();
			}
		}


		/// <summary>
		/// Opens and closes a connection to confirm the connection string works; no query is
		/// executed.
		/// </summary>
		private bool TestDbConnection()
		{
			SqlDataReader r = null;
			SqlConnection c = new SqlConnection(_vdcDbConnectionString);
			SqlCommand cmd = new SqlCommand("select * from network", c);

			try
			{
				c.Open();
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Could not connect to Database. Reson:\n" + ex.Message + "\n Iso Uploader will not work properly", "Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			finally
			{
				if (r != null)
				{
					r.Close();
				}

				if (c.State == ConnectionState.Open)
				{
					c.Close();
				}
			}
		}

		private void frmMain_Load(object sender, EventArgs e)
		{
			try
			{
				LoadIsoList();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Loads the config file found in the application base directory and takes the
		/// "VdcDbConnection" connection string from it; if the file is absent it shows a message
		/// and returns false.
		/// </summary>
		private bool LoadConfiguration()
		{
			bool ok = true;

			string exeFilePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
			string configFile = Path.Combine(exeFilePath, RhevMangerConfiguration);

			if (File.Exists(configFile))
			{
				ExeConfigurationFileMap configFileMap = new ExeConfigurationFileMap();
				configFileMap.ExeConfigFilename = configFile;
				_configuration = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
				// A missing "VdcDbConnection" entry throws here, which the constructor's catch
				// turns into the loading-error message.
				_vdcDbConnectionString = _configuration.ConnectionStrings.ConnectionStrings["VdcDbConnection"].ConnectionString;

				// Refresh prerequisite configs
				foreach (ConfigurationSection section in _configuration.Sections)
					ConfigurationManager.RefreshSection(section.SectionInformation.Name);

				// Mono's collection enumerates the groups' names, not the groups, and a group's sections
				// can't all be made there (system.net's): the names are taken.
				foreach (string sectionGroup in this._configuration.SectionGroups.Keys)
					foreach (string section in this._configuration.SectionGroups[sectionGroup].Sections.Keys)
						ConfigurationManager.RefreshSection(sectionGroup + "/" + section);
				
			}
			else
			{
				ok = false;
				MessageBox.Show(this, string.Format("Error loading configuration file `{0}`,\n Iso Uploader will not work properly", RhevMangerConfiguration), "Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return ok;
		}

		/// <summary>
		/// Rebuilds the combo box from the database, one StorageItem per matching storage domain,
		/// selecting the first so _item is set; on a query error it reports in the text box and
		/// leaves the list empty.
		/// </summary>
		private void LoadIsoList()
		{
			cmdIsoList.Items.Clear();
			// Columns by index: 0 domain id, 1 pool name, 2 pool id, 3 host name column vds_name,
			// 4 host_name, 5 host type; the joins go through the pool's SPM host, and the WHERE
			// filters on numeric type and status codes.
			string cmdText = @"select storage_domains.id, storage_pool.[name], storage_pool.id as pool_id, vds.vds_name,
      vds.[host_name], vds.vds_type from storage_domains
      inner join storage_pool on storage_domains.storage_pool_id = storage_pool.id
      inner join vds on storage_pool.spm_vds_id = vds.vds_id
      where storage_domains.storage_domain_type = 2
      and  storage_pool.status=1
      and  storage_domains.status=3";

			SqlDataReader dr = null;
			SqlConnection c = new SqlConnection(_vdcDbConnectionString);
			SqlCommand cmd = new SqlCommand(cmdText, c);

			try
			{
				c.Open();
				dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);

				while (dr.Read())
				{
					// Target path is built from the pool id (column 2) and domain id (column 0)
					// plus a fixed images directory, and ends in a slash so a file name can be
					// appended directly.
					string path = "/rhev/data-center/" + dr.GetGuid(2).ToString() + "/" + dr.GetGuid(0).ToString() + "/images/11111111-1111-1111-1111-111111111111/";
					cmdIsoList.Items.Add(new StorageItem(dr.GetString(1), path, dr.GetGuid(0), dr.GetGuid(2), dr.GetString(3), dr.GetString(4), DefaultUserName, (VDSType)dr.GetInt32(5)));
				}
			}
			catch (Exception ex)
			{
				ShowMessage("*** Could not get iso information from Database. Error:\r\n" + ex.Message, false, true);
				return;
			}
			finally
			{
				if (dr != null)
				{
					dr.Close();
				}

				if (c.State == ConnectionState.Open)
				{
					c.Close();
				}
			}

			if (cmdIsoList.Items.Count > 0)
			{
				cmdIsoList.SelectedIndex = 0;
			}
		}

		private void btnChooseLicense_Click(object sender, EventArgs e)
		{
			openFileDialog1.ShowDialog();
		}

		/// <summary>
		/// Writes to the log box from any thread by marshalling through Invoke; append adds text,
		/// otherwise it replaces the contents. Exceptions, such as those from a closed form, are
		/// swallowed.
		/// </summary>
		private void ShowMessage(string msg, bool append, bool error)
		{
			MethodInvoker action = null;

			try
			{
				action = delegate()
				{
					if (append)
					{
						this.richTextBox1.AppendText(msg);
					}
					else
					{
						this.richTextBox1.Text = msg;
					}

					// ForeColor applies to the whole box, so the latest message's error flag
					// decides the color of all shown text.
					this.richTextBox1.ForeColor = (error) ? Color.Red : Color.Black;
				};

				this.Invoke(action);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Returns the option_value for the named vdc_options row: the last row read if several
		/// match, an empty string if none, or null after a database error.
		/// </summary>
		private string GetVdcOptionValue(string name)
		{
			string val = string.Empty;
			SqlDataReader dr = null;
			SqlConnection c = new SqlConnection(_vdcDbConnectionString);
			SqlCommand cmd = new SqlCommand("select option_value from vdc_options where option_name=@option_name", c);
			cmd.Parameters.AddWithValue("@option_name", (object)name ?? DBNull.Value);

			try
			{
				c.Open();
				dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);

				while (dr.Read())
				{
					val = dr.GetString(0);
				}
			}
			catch (Exception ex)
			{
				ShowMessage("*** Could not get database options:\r\n" + ex.Message, false, true);
				return null;
			}
			finally
			{
				if (dr != null)
				{
					dr.Close();
				}

				if (c.State == ConnectionState.Open)
				{
					c.Close();
				}
			}

			return val;
		}

		/// <summary>
		/// Checks that files are queued and a host is selected, locks the controls, then runs the
		/// upload on a separate thread so the UI stays responsive.
		/// </summary>
		private void btnUpload_Click(object sender, EventArgs e)
		{
			if (_files.Count == 0)
			{
				ShowMessage("*** Upload operation can't be performed. \r\nPlease select files to be uploaded, using the Add button above.", false, true);
				return;
			}
			else if (cmdIsoList.SelectedIndex < 0)
			{
				ShowMessage("*** Upload operation can't be performed. \r\nNo host available.", false, true);
				return;
			}

			// Blanks every status cell before the run so results from a previous upload are not
			// mixed with new ones.
			SetStatusForAll(string.Empty);
			btnChooseLicense.Enabled = false;
			btnRemove.Enabled = false;
			btnUpload.Enabled = false;
			btnReset.Enabled = false;
			listView1.Enabled = false;
			btnCancel.Enabled = true;
			btnRefresh.Enabled = false;
			// The password is read here on the UI thread and captured by the lambda, so the worker
			// never touches the text box.
			string pass = txtPass.Text;
			_uploadFilesThread = new Thread(() =>
				{
					ShowMessage(">>> Please wait while ISO files are being Uploaded. \r\n>>> Operation might take several minutes.", false, false);

					IVdsInstallWrapper wrapper = VdsInstallerFactory.CreateVdsInstallWrapper();
					wrapper.InitCallback(this);
					// Must run before ConnectToVDS, whose free-space check compares the host's
					// available bytes with _isoTotalSize.
					CaclculateTotalIsoSize();
					// ConnectToVDS already calls Finish on failure, so returning here leaves the
					// controls re-enabled.
					if (!ConnectToVDS(wrapper, pass))
					{
						SetStatusForAll("Failed to Upload.");
						return;
					}

					// Old-format tools names are refused without uploading; every other file is
					// uploaded, and only a successful upload goes on to the database step.
					foreach (ListViewItem lvi in _files.Values)
					{
						IsoToolsType isoType = CheckIfTools(lvi);
						if (isoType == IsoToolsType.OldTools)
						{
							ChangeStatus(lvi, "Upload Aborted.");
							ShowMessage("\r\n*** Expected file name format for tools is '" + IsoFilePrefix + "<cluster.version>_<tools_version>', ISO not uploaded, please change file name accordingly.", true, true);
						}
						else
						{
							if (HandleFileUpload(lvi, wrapper))
							{
								UpdateISOInDatabase(lvi);
							}
						}
					}
					ShowMessage("\r\n>>> Operation completed.", true, false);
					Finish();
				});

			Cursor = Cursors.WaitCursor;
			_uploadFilesThread.Start();
		}


		/// <summary>
		/// Classifies a file name as NewTools, OldTools or NotTools; a pattern match counts only if
		/// its prefix group equals IsoFilePrefix exactly.
		/// </summary>
		private IsoToolsType CheckIfTools(ListViewItem lvi)
		{
			IsoToolsType isoType = IsoToolsType.NotTools;
			string file = Path.GetFileName(lvi.Text.Trim());

			Regex regex = new Regex(_newToolsRegexString);
			Match match = regex.Match(file);

			if (match != null && match.Success && match.Groups["prefix"] != null
				&& match.Groups["prefix"].Value == IsoFilePrefix)
			{
				isoType = IsoToolsType.NewTools;
			}
			else
			{
				// Reached when the new pattern fails or its prefix differs, so a name that matches
				// the new pattern with a wrong prefix can still be classed here.
				Regex regexOldTools = new Regex(_oldToolsRegexString);
				match = regexOldTools.Match(file);

				if (match != null && match.Success && match.Groups["prefix"] != null && 
					match.Groups["prefix"].Value == IsoFilePrefix)
				{
					isoType = IsoToolsType.OldTools;
				}
			}

			return isoType;
		}

		/// <summary>
		/// Paths that no longer exist locally add nothing; HandleFileUpload later reports them as
		/// failed.
		/// </summary>
		private void CaclculateTotalIsoSize()
		{
			_isoTotalSize = 0;
			foreach (ListViewItem lvi in _files.Values)
			{
				string path = lvi.Text.Trim();
				FileInfo fi = new FileInfo(path);
				if (fi.Exists)
				{
					_isoTotalSize += fi.Length;
				}
			}
		}

		/// <summary>
		/// Wraps a value in single quotes for a POSIX shell, turning each embedded quote into the
		/// four characters quote, backslash, quote, quote: it's becomes 'it'\''s'. Null becomes ''.
		/// </summary>
		private static string ShellQuote(string value)
		{
			return "'" + (value ?? string.Empty).Replace("'", "'\\''") + "'";
		}

		/// <summary>
		/// Uploads one file in stages, each stopping the file with "Failed to Upload." on failure:
		/// make the temp dir, set its owner, SFTP the file, set the file's owner, move it into the
		/// domain as the vdsm user, then delete the temp copy. Returns true only when the move
		/// succeeds.
		/// </summary>
		private bool HandleFileUpload(ListViewItem lvi, IVdsInstallWrapper wrapper)
		{
			string path = lvi.Text.Trim();
			ChangeStatus(lvi, "Uploading...");

			if (!File.Exists(path))
			{
				ShowMessage("\r\n*** Invalid File path: " + path, true, true);
				ChangeStatus(lvi, "Failed to Upload.");
				return false;
			}

			try
			{
				// Node-type hosts use a different staging directory from the default one.
				string tmpDir = "/var/vdsm/isoUploader/";
				string fileName = Path.GetFileName(path);
				if (_item.HostType == VDSType.oVirtNode)
				{
					tmpDir = "/data/images/isoUploader/";
				}

				ShowMessage("\r\n>>> Creating directory: " + tmpDir, true, false);
				// Lists the directory and creates it only if listing fails; stderr is discarded so
				// only the exit result counts.
				if (!wrapper.RunSSHCommand(string.Format("(ls {0} || mkdir {0}) 2> /dev/null", tmpDir)))
				{
					ShowMessage("\r\n*** Failed to create dir: " + tmpDir, true, true);
					ChangeStatus(lvi, "Failed to Upload.");
					return false;
				}
				// back compatibility:
				if (!wrapper.RunSSHCommand(string.Format("chown vdsm:kvm '{0}'", tmpDir)))
				{
					ShowMessage("\r\n*** Upload file Failed!", true, true);
					ChangeStatus(lvi, "Failed to Upload.");
					return false;
				}

				ShowMessage(string.Format("\r\n>>> Uploading file '{0}' to '{1}'", path, tmpDir + fileName), true, false);
				// Progress handlers are attached before Put so the transfer start event can size
				// the bar from the local file.
				_sftp.OnTransferStart += new FileTransferEvent(_sshCp_OnTransferStart);
				_sftp.OnTransferProgress += new FileTransferEvent(_sshCp_OnTransferProgress);
				_sftp.OnTransferEnd += new FileTransferEvent(_sshCp_OnTransferEnd);
				_sftp.Put(path, tmpDir + fileName);
				// back compatibility:
				if (!wrapper.RunSSHCommand(string.Format("chown vdsm:kvm {0}", ShellQuote(tmpDir + fileName))))
				{
					ShowMessage("\r\n*** Failed to run change permissions", true, true);
					ChangeStatus(lvi, "Failed to Upload.");
					return false;
				}

				// Quoting is nested: each path is quoted inside the mv command, then the whole mv
				// command is quoted again as a single argument to su -c.
				string cmd1 = string.Format("su vdsm -s /bin/bash -c {0}", ShellQuote(string.Format("mv {0} {1}", ShellQuote(tmpDir + fileName), ShellQuote(_item.Path + fileName))));
				ShowMessage(string.Format("\r\n>>> Running move command: {0}", cmd1), true, false);
				if (!wrapper.RunSSHCommand(cmd1))
				{
					ShowMessage("\r\n*** Failed to move files to iso domain", true, true);
					ChangeStatus(lvi, "Failed to Upload.");
					return false;
				}

				ShowMessage(string.Format("\r\n>>> Removing file: '{0}'", tmpDir + fileName), true, false);
				// Cleanup result is ignored; after a successful mv the temporary file is normally
				// already gone.
				wrapper.RunSSHCommand(string.Format("rm -f {0}", ShellQuote(tmpDir + fileName)));
				ShowMessage("\r\n>>> File uploaded successfully.", true, false);
				ChangeStatus(lvi, "Upload Succeeded.");
				return true;
			}
			catch (ThreadAbortException)
			{
				ShowMessage("\r\nUpload canceled", true, false);
				ChangeStatus(lvi, "Upload canceled");
				Finish();
				return false;
			}
			catch (Exception ex)
			{
				ShowMessage("\r\n*** Error: " + ex.Message, true, true);
				ChangeStatus(lvi, "Failed to Upload.");
				return false;
			}
		}

		/// <summary>
		/// Adds a tools-version row for a new-format tools file on the selected storage domain; any
		/// other file name only gets a red notice in the log.
		/// </summary>
		private void UpdateISOInDatabase(ListViewItem lvi)
		{
			string file = Path.GetFileName(lvi.Text.Trim());
			Regex regex = new Regex(_newToolsRegexString);
			Match match = regex.Match(file);
			int toolsVersion = 0;
			// The tools version must also parse as an int; e.g. "abc_3.0_12.iso" with prefix
			// "abc_" inserts cluster_version "3.0" and tools_version 12.
			if (match != null && match.Success
				&& match.Groups["prefix"].Value == IsoFilePrefix
				&& int.TryParse(match.Groups["tools_version"].Value, out toolsVersion))
			{
				SqlConnection db = new SqlConnection(_vdcDbConnectionString);
				SqlCommand cmd = new SqlCommand(@"INSERT INTO [vds_tools_version_map] 
											([storage_domain_id],[cluster_version],[tools_version])
											VALUES (@storage_domain_id,@cluster_version,@tools_version)", db);
				cmd.Parameters.Add("@storage_domain_id", SqlDbType.UniqueIdentifier).Value = _item.StorageDomainId;
				cmd.Parameters.Add("@cluster_version", SqlDbType.NVarChar).Value = match.Groups["cluster_version"].Value;
				cmd.Parameters.Add("@tools_version", SqlDbType.Int).Value = toolsVersion;

				try
				{
					db.Open();
					cmd.ExecuteNonQuery();
					ShowMessage("\r\n>>> Added Tools ISO to Tools Map table in DataBase.", true, false);
				}
				catch (Exception ex)
				{
					ShowMessage("\r\n*** Could not save Tools to DataBase:\r\n" + ex.Message, true, true);
					return;
				}
				finally
				{
					if (db.State == ConnectionState.Open)
					{
						db.Close();
					}
				}
			}
			else
			{
				ShowMessage("\r\n*** Not Tools ISO file format, not inserting to Tools Map table in DataBase.", true, true);
			}
		}

		/// <summary>
		/// Opens both the wrapper's SSH session and the SFTP session, then checks disk space; on
		/// any failure it logs, calls Finish and returns false.
		/// </summary>
		private bool ConnectToVDS(IVdsInstallWrapper wrapper, string vdsPass)
		{
			bool connected = false;
			_sftp = new Sftp(_item.HostAddr, _item.UserName);


			// Node-type hosts authenticate with an identity file and a decrypted key passphrase;
			// other hosts use the password typed by the user.
			if (_item.HostType == VDSType.oVirtNode)
			{
				string decryptError;

				string mydir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

				// get the ssh-key-file
				string knownHostsPath = _dbUtils.GetConfigValue(_vdcDbConnectionString, VdcUtils.ConfigValues.CertificateFileName.ToString(), "general");
				// Relative paths from the database are resolved against the directory of the
				// running assembly.
				if (!Path.IsPathRooted(knownHostsPath))
					knownHostsPath = Path.Combine(mydir, knownHostsPath);

				string identityPath = _dbUtils.GetConfigValue(_vdcDbConnectionString, VdcUtils.ConfigValues.CATelvatixKey.ToString(), "general");
				if (!Path.IsPathRooted(identityPath))
					identityPath = Path.Combine(mydir, identityPath);

				// decrypt the key-file password
				string decryptedKeyPass = _dbUtils.GetConfigValue(_vdcDbConnectionString, VdcUtils.ConfigValues.CertificateFingerPrint.ToString(), "general");
				string encryptedKeyPass = _dbUtils.GetConfigValue(_vdcDbConnectionString, VdcUtils.ConfigValues.CertificatePassword.ToString(), "general");
				string keyPass = ObvoNor.EncryptionUtils.Decrypt(encryptedKeyPass, decryptedKeyPass, out decryptError);

				// ssh-using calls:
				connected = wrapper.ConnectToServer(_item.HostAddr, knownHostsPath, keyPass);
				if (connected)
				{
					try
					{
						_sftp.AddIdentityFile(identityPath, keyPass);
						_sftp.Connect();
					}
					catch (Exception ex)
					{
						connected = false;
						ShowMessage(string.Format("\r\n*** _sshCp: {0}.", ex.Message), true, true);
					}
				}
			}
			else
			{
				// For non-node hosts the same password serves both the SSH wrapper and SFTP; a
				// failed SFTP connect is treated as not connected.
				connected = wrapper.ConnectToServer(_item.HostAddr, vdsPass);
				if (connected)
				{

					_sftp.Password = vdsPass;
					try
					{
						_sftp.Connect();
					}
					catch
					{
						connected = false;
					}
				}
			}
			if (!connected)
			{
				ShowMessage(string.Format("\r\n*** Failed to connect to Host: {0}.", _item.HostName), true, true);
				if (_item.HostType != VDSType.oVirtNode)
				{
					ShowMessage(string.Format("\r\n*** Check that the password is valid"), true, true);
				}
				Finish();
				return false;
			}

			ShowMessage(string.Format("\r\n>>> Connected to Hosts: {0}.", _item.HostName), true, false);


			long diskSize;
			if (!HostHasFreeSpace(wrapper, out diskSize))
			{
				ShowMessage(string.Format("\r\n*** Host {0} does not have enough disk space, Disk Size (Bytes): {1} TotalIso: {2}", _item.HostName, diskSize, _isoTotalSize), true, true);
				Finish();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Runs df on the host and reads the reply through AddMessage; true only if the reply
		/// parses as a byte count strictly greater than _isoTotalSize.
		/// </summary>
		private bool HostHasFreeSpace(IVdsInstallWrapper wrapper, out long diskSize)
		{
			diskSize = 0;
			// With 1-byte blocks, field NF-2 of the df line is the available bytes; the root
			// filesystem is picked by its " /" ending, node hosts by their images mount.
			string cmd = "df --block-size=1 | grep ' \\/$' | awk -F' ' '{print $(NF-2)}' | uniq";
			if (_item.HostType == VDSType.oVirtNode)
			{
				cmd = "df --block-size=1 | grep '^\\/data\\/images' | awk -F' ' '{print $(NF-2)}' | uniq";
			}
			if (wrapper.RunSSHCommand(cmd))
			{
				// Waits at most 3 seconds for AddMessage; a timeout leaves diskSize at 0 and fails
				// the check.
				bool got = _event.WaitOne(3000);
				// Example: reply "50000000000" with _isoTotalSize 4700000000 passes; equal values
				// fail because the comparison is strict.
				if (got && long.TryParse(_lastMessage.Trim(), out diskSize) && _isoTotalSize < diskSize)
				{
					return true;
				}
			}

			return false;
		}


		private void SetStatusForAll(string status)
		{
			foreach (ListViewItem lvi in _files.Values)
			{
				ChangeStatus(lvi, status);
			}
		}

		/// <summary>
		/// Restores the controls locked by btnUpload_Click from any thread via Invoke, and clears
		/// the password so each upload needs it typed again.
		/// </summary>
		private void Finish()
		{
			MethodInvoker action = null;

			try
			{
				action = delegate()
				{
					btnReset.Enabled = true;
					listView1.Enabled = true;
					btnChooseLicense.Enabled = true;
					btnRemove.Enabled = true;
					btnUpload.Enabled = true;
					btnRefresh.Enabled = true;
					btnCancel.Enabled = false;
					txtPass.Text = string.Empty;
					this.Cursor = Cursors.Default;
				};

				this.Invoke(action);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Sets the Status column (sub-item 1) from any thread via Invoke; every item gets that
		/// sub-item when it is added in openFileDialog1_FileOk.
		/// </summary>
		private void ChangeStatus(ListViewItem lvi, string status)
		{
			MethodInvoker action = null;

			try
			{
				action = delegate()
				{
					lvi.SubItems[1].Text = status;
				};

				this.Invoke(action);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Queues each chosen file that exists and is not already queued, with an empty status
		/// cell.
		/// </summary>
		private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			foreach (string file in openFileDialog1.FileNames)
			{
				if (File.Exists(file) && !_files.ContainsKey(file))
				{
					ListViewItem lvi = new ListViewItem(file);
					lvi.SubItems.Add("");
					listView1.Items.Add(lvi);
					_files.Add(file, lvi);
				}
			}
		}

		#region IVdsInstallCallBack Members

		/// <summary>
		/// Wrapper output callback: stores the text and releases one waiter on the auto-reset
		/// event, which HostHasFreeSpace consumes.
		/// </summary>
		public void AddMessage(string message)
		{
			_lastMessage = message;
			_event.Set();
		}

		public void Connected()
		{

		}

		public void EndTransfer()
		{

		}

		/// <summary>
		/// A wrapper error ends the run: it logs, re-enables the controls and aborts the upload
		/// thread.
		/// </summary>
		public void AddError(string error)
		{
			ShowMessage("\r\n*** Error occured: " + error, true, true);
			Finish();
			_uploadFilesThread.Abort();
		}

		public void Failed(string error)
		{
			ShowMessage("\r\n*** " + error, true, true);
		}

		#endregion

		/// <summary>
		/// Removes the selected rows from both the list view and _files, using the row text as the
		/// dictionary key.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem lvi in listView1.SelectedItems)
			{
				listView1.Items.Remove(lvi);
				_files.Remove(lvi.Text);
			}
		}

		private void listView1_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				btnRemove.PerformClick();
			}
		}

		/// <summary>
		/// Empties the queue and restores the controls to their idle state.
		/// </summary>
		private void btnReset_Click(object sender, EventArgs e)
		{
			listView1.Items.Clear();
			_files.Clear();
			btnChooseLicense.Enabled = true;
			btnRemove.Enabled = true;
			btnUpload.Enabled = true;
			listView1.Enabled = true;
			txtPass.Enabled = true;
			btnCancel.Enabled = false;
		}

		/// <summary>
		/// The form has KeyPreview set, so Enter in any control starts an upload.
		/// </summary>
		private void frmMain_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				btnUpload.PerformClick();
			}
		}

		/// <summary>
		/// Updates _item and the read-only host fields; the password box is enabled only for VDS
		/// hosts, since node-type hosts use key files.
		/// </summary>
		private void cmdIsoList_SelectedIndexChanged(object sender, EventArgs e)
		{
			_item = cmdIsoList.SelectedItem as StorageItem;
			txtAddr.Text = _item.HostAddr;
			txtHost.Text = _item.HostName;
			txtPass.Enabled = _item.HostType == VDSType.VDS;
		}

		/// <summary>
		/// Aborts the upload thread if it is running; HandleFileUpload's abort handler then marks
		/// the current file as canceled.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.Default;
			if (_uploadFilesThread != null && _uploadFilesThread.IsAlive)
			{
				_uploadFilesThread.Abort();
				Finish();
			}
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			LoadIsoList();
		}

		/// <summary>
		/// Fills the bar completely when a transfer ends.
		/// </summary>
		private void _sshCp_OnTransferEnd(string src, string dst, int transferredBytes, int totalBytes, string message)
		{
			Invoke((MethodInvoker)delegate()
			{
				progress.Value = progress.Maximum;
			});
		}

		/// <summary>
		/// Scales bytes sent to the bar's 0-100 range using the local file length from the start
		/// handler; e.g. 250 of 1000 bytes gives 25. Results of 0 or less show as 1.
		/// </summary>
		private void _sshCp_OnTransferProgress(string src, string dst, int transferredBytes, int totalBytes, string message)
		{
			Invoke((MethodInvoker)delegate()
			   {
				   int val = (int)(transferredBytes * 1.0 / this._fileLength * progress.Maximum);
				   if (val <= 0)
				   {
					   progress.Value = 1;
				   }
				   else
				   {
					   progress.Value = val;
				   }
			   });
		}

		/// <summary>
		/// Reads the local file's length from its source path and resets the bar to 0 of 100 before
		/// the transfer begins.
		/// </summary>
		private void _sshCp_OnTransferStart(string src, string dst, int transferredBytes, int totalBytes, string message)
		{
			Invoke((MethodInvoker)delegate()
			{
				using (FileStream fs = File.OpenRead(src))
				{
					this._fileLength = fs.Length;
				}
				progress.Minimum = 0;
				progress.Maximum = 100;
				progress.Value = 0;
			});
		}

		private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_uploadFilesThread != null && _uploadFilesThread.ThreadState == ThreadState.Running)
			{
				_uploadFilesThread.Abort();
			}
		}

		/// <summary>
		/// Closes an open SFTP session when the form closes, ignoring any error from the close.
		/// </summary>
		private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (_sftp != null && _sftp.Connected)
			{
				try
				{
					_sftp.Close();
				}
				catch
				{ 
				}

			}
		}
	}
}
