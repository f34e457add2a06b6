/*
 * Gathers diagnostic material from remote hosts and from the local machine into one output
 * directory. Each collector type handles one source: a remote script run over SSH whose result
 * file is downloaded, a SQL Server backup, database collation details, selected config and log
 * files, recent Windows event log entries, and an msinfo32 report. Every collector derives from
 * CollectorBase, is built with an output callback and the target directory, and does its work when
 * collect() is called. Progress and failures are reported as text through WriteLog, which tags
 * each message with the collector's ToString() before handing it to the callback.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using System.Data;
using System.Diagnostics;

namespace LogCollector
{
    /// <summary>
    /// Common contract that lets a caller run any collector without knowing which source it reads.
    /// </summary>
    public interface ICollectable
    {
        void collect();
    }
    /// <summary>
    /// Receives collector messages; SSHCollector also passes itself to IPWorksWrapper as this
    /// interface, so wrapper messages travel back through the same prefixing path.
    /// </summary>
    public interface IOutputCallBack
    {
        void output(string message);
    }

    /// <summary>
    /// Holds the shared callback and output directory; the default collect() does nothing, so only
    /// overrides do any work.
    /// </summary>
    class CollectorBase : ICollectable, IOutputCallBack
    {
        private IOutputCallBack mCallBack;
        /// <summary>
        /// Target directory that subclasses join with their own file names to build output paths.
        /// </summary>
        protected string mOutputDirName;

        public CollectorBase(IOutputCallBack callBack, string outputDirName)
        {
            mCallBack = callBack;
            mOutputDirName = outputDirName;
        }
        public virtual void collect()
        {
        }
        /// <summary>
        /// Lets a collector act as an IOutputCallBack for helper objects, routing their messages
        /// through WriteLog so they carry the same prefix.
        /// </summary>
        public void output(string message)
        {
            WriteLog(message);
        }

        /// <summary>
        /// Unless ToString is overridden, the prefix is the runtime type's full name, giving lines
        /// such as "LogCollector.MsInfoLogCollector INFO: ...".
        /// </summary>
        protected void WriteLog(string message)
        {            
            // The callback is taken from the constructor and used as is, so it must be usable
            // before any collector logs, including from inside a constructor such as
            // MsInfoLogCollector's.
            mCallBack.output(String.Format("{0} {1}",this.ToString(),message));
        }
    }

    /// <summary>
    /// Adds an SSH connection to one server; the IPWorksWrapper is created per collector and bound
    /// to this collector as its callback.
    /// </summary>
    class SSHCollector : CollectorBase
    {
        protected IPWorksWrapper mVdsConnectionWrapper = null;
        protected ServerInfo mServerInfo = null;

        public SSHCollector(IOutputCallBack callBack, string outputDirName, ServerInfo serverInfo):base(callBack,outputDirName)
        {
            mServerInfo = serverInfo;
            mVdsConnectionWrapper = new IPWorksWrapper(mServerInfo);
            // InitCallback has to come before any wrapper call, because the wrapper's event
            // handlers and catch blocks write to that callback.
            mVdsConnectionWrapper.InitCallback(this);
        }

        /// <summary>
        /// Chooses the logon by auth_method: PASSWORD sends user_name and key_pass as user and
        /// password, and any other value sends the same two fields to the key-based logon. A false
        /// result means the wrapper has already logged the reason.
        /// </summary>
        protected bool connect()
        {
            int timeout = 60;
            // int.TryParse sets timeout to 0 when the setting is missing or not a number, so the
            // reset restores 60; for example "abc" yields 60 and "30" yields 30.
            if (!int.TryParse((String)ConfigurationManager.AppSettings["SSHTimeout"], out timeout)) timeout = 60;
            bool retValue = false;

            if (ServerInfo.AuthMethod.PASSWORD == mServerInfo.auth_method)
            {
                retValue = mVdsConnectionWrapper.ConnectToServer(mServerInfo.user_name, mServerInfo.key_pass, timeout);
            }
            else
            {
                retValue = mVdsConnectionWrapper.ConnectToServerKey(mServerInfo.user_name, mServerInfo.key_pass, timeout);
            }
            return retValue;
        }

        /// <summary>
        /// base.ToString() yields the runtime type's full name, so with server_name "hostA"
        /// messages read "LogCollector.VDSCollector.hostA INFO: ...".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}.{1}",base.ToString(),mServerInfo.server_name);
        }
    }

    /// <summary>
    /// Runs a configured script on the remote host, downloads the single file it produces, then
    /// deletes that file remotely. A fresh GUID links these steps: it is passed to the script as
    /// its argument and substituted into the CollectorOutputFile pattern to locate the result.
    /// </summary>
    class VDSCollector : SSHCollector
    {
        public VDSCollector(IOutputCallBack callBack, string outputDirName, ServerInfo serverInfo) : 
            base(callBack, outputDirName, serverInfo)
        {
        }

        /// <summary>
        /// A failure of connect, the script run or the download sets failure and produces one
        /// summary error at the end; a failed remote delete is logged but does not count as a
        /// collection failure.
        /// </summary>
        public override void collect()
        {
            bool failure = false;
            if (connect())
            {
                String guid  = Guid.NewGuid().ToString();
                // The command is the CollectorScript setting followed by a space and the GUID.
                String cmd = String.Format("{0} {1}", ConfigurationManager.AppSettings["CollectorScript"], guid);

                if (mVdsConnectionWrapper.RunSSHCommand(cmd))
                {
                    // CollectorOutputFile is a format string whose {0} receives the same GUID,
                    // giving the full remote path of the output file.
                    String remoteTargetDir = String.Format(ConfigurationManager.AppSettings["CollectorOutputFile"], guid);
                    // Keeps the text after the last '/': "/tmp/run/abc.tgz" gives "abc.tgz"; with
                    // no '/' LastIndexOf returns -1, so the whole string is kept.
                    String remoteFile      = remoteTargetDir.Substring(remoteTargetDir.LastIndexOf('/') + 1);
                    // Prefixing server_name keeps files from several hosts apart in one directory,
                    // e.g. "hostA-abc.tgz".
                    String localFile       = mOutputDirName + Path.DirectorySeparatorChar + mServerInfo.server_name + "-" + remoteFile;

                    // DownloadFile will log an "ERROR" on failure.
                    if (!mVdsConnectionWrapper.DownloadFile(remoteTargetDir, localFile))
                    {
                        failure = true;
                    }

                    // The delete runs whether or not the download succeeded; -f keeps rm from
                    // failing if the file is already gone.
                    String removeCommand = String.Format("/bin/rm -f {0}", remoteTargetDir);
                    if (mVdsConnectionWrapper.RunSSHCommand(removeCommand))
                    {
                        WriteLog(String.Format("INFO: Removed remote file {0}", remoteTargetDir));
                    }
                    else
                    {
                        WriteLog(String.Format("ERROR: Failed to remove remote file {0}", remoteTargetDir));
                    }

                }
                else
                {
                    // Reached when Execute threw; the wrapper has logged the cause.
                    failure = true;
                }
            }
            else
            {
                failure = true;
            }
            if (failure)
            {
                WriteLog(String.Format("ERROR: Failed collecting from host {0}", mServerInfo.server_name));
            }
        }
    }


    /// <summary>
    /// Has SQL Server write a full backup of the connection's current database into a .bak file
    /// named after that database in the output directory.
    /// </summary>
    class TelvatixDbCollector : CollectorBase
    {
        /// <summary>
        /// Parameters supply the database name, target file and backup set name; NOINIT appends to
        /// an existing file of that name rather than overwriting it, and STATS = 10 reports
        /// progress every 10 percent.
        /// </summary>
        private string mBackUpDbQuery  = "BACKUP DATABASE @dbName TO  DISK = @backupFile WITH NOFORMAT, NOINIT,  NAME = @backupName, SKIP, NOREWIND, NOUNLOAD,  STATS = 10";
        private string mConnectionString = null;

        public TelvatixDbCollector(IOutputCallBack callBack, string outputDirName, string connectionString) : 
            base(callBack, outputDirName)
        {
            mConnectionString = connectionString;
        }

        public override void collect()
        {
            WriteLog("INFO: Backing up database");
            SqlDataReader rdr   = null;
            SqlConnection conn  = new SqlConnection(mConnectionString);

            try
            {
                conn.Open();
                // Path.DirectorySeparatorChar (here and below): under Mono on Linux a backslash is part of a file name.
                string backupFile = String.Format("{0}{1}{2}.bak", mOutputDirName, Path.DirectorySeparatorChar, conn.Database);
                WriteLog(String.Format("{0} ({1}, {2})", mBackUpDbQuery, conn.Database, backupFile));
                SqlCommand cmd = new SqlCommand(mBackUpDbQuery, conn);
                // Zero removes the command timeout, since a backup can run much longer than the
                // default 30 seconds.
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@dbName", conn.Database);
                cmd.Parameters.AddWithValue("@backupFile", backupFile);
                cmd.Parameters.AddWithValue("@backupName", conn.Database + "-Full Database Backup");
                // CloseConnection ties the connection to the reader; the finally block still
                // closes the connection directly when the reader was never created.
                rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                // Success is logged as soon as ExecuteReader returns without throwing.
                WriteLog("INFO: Backing up database - Succeeded");
            }
            catch (Exception e)
            {
                WriteLog(String.Format("ERROR: backing up database - '{0}'", e.ToString()));
            }
            finally
            {
                if (null != rdr)
                {
                    rdr.Close();
                }
                if (ConnectionState.Open == conn.State)
                {
                    conn.Close();
                }
            }
        }
    }

    /// <summary>
    /// Copies a fixed set of config files plus every file in several log directories under the
    /// installation root into the output directory. The list is built in the constructor, so files
    /// that appear after construction are not copied.
    /// </summary>
    class TelvatixFileCollector : CollectorBase
    {
        private List<string> mFilesToCollect = new List<string>();
                
        public TelvatixFileCollector(IOutputCallBack callBack, string outputDirName) :base(callBack, outputDirName)
        {
            // Two GetDirectoryName calls: with an application base of C:\Inst\Tools\ the first
            // only drops the trailing separator, giving C:\Inst\Tools, and the second gives
            // C:\Inst as the root.
            string CalverenInstallDir = Path.GetDirectoryName(Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ApplicationBase));
            mFilesToCollect.Add(CalverenInstallDir + "\\Service\\CalverenManager.exe.config");
            mFilesToCollect.Add(CalverenInstallDir + "\\WebAdminPortal\\Web.config");
            mFilesToCollect.Add(CalverenInstallDir + "\\TELVATIX Scripting Library\\CalvaRix.dll.config");
            string[] LogDirList ={ CalverenInstallDir + "\\Service\\log",
                                   CalverenInstallDir + "\\WebAdminPortal\\log",
                                   CalverenInstallDir + "\\NetConsole\\logs",
                                   CalverenInstallDir + "\\InstallLogs"
                                 };                                 
            foreach (String LogDir in LogDirList)
            {
                // An empty extension takes every file in the directory.
                AddDirectoryFilesToCollectionList(LogDir, "");
            }
          }
        /// <summary>
        /// Adds the top-level files of logDir whose names end with extension, or all of them when
        /// extension is empty; subdirectories are not searched and a missing directory adds
        /// nothing.
        /// </summary>
        public void AddDirectoryFilesToCollectionList(string logDir, string extension)
        {
            if (Directory.Exists(logDir))
            {
                string[] files = Directory.GetFiles(logDir);
                foreach (String file in files)
                {
                    if ((extension == String.Empty) || (file.EndsWith(extension)))
                    {
                        mFilesToCollect.Add(file);
                    }
                }
            }
        }
        public override void collect()
        {
            WriteLog("INFO: Started collecting local config files.");           
            // Each file has its own try, so one failed copy is logged and the remaining files are
            // still processed; files that no longer exist are skipped without a message.
            foreach (string file in mFilesToCollect )
            {
              try
              {
                  if (File.Exists(file))
                  {
                      // Paths are flattened to the bare file name, and File.Copy without overwrite
                      // throws when the destination exists, so two sources both named app.log give
                      // one copy and one logged error.
                      string destinationFile = mOutputDirName + Path.DirectorySeparatorChar + Path.GetFileName(file);
                      File.Copy(file, destinationFile);
                      WriteLog(String.Format("INFO: Collected file '{0}'", file));
                  }
              }
              catch (Exception e)
              {
                  WriteLog(String.Format("ERROR: Failed collecting log files - {0}", e.ToString()));
              }
            }
            WriteLog("INFO: Done collecting local config files.");
        }
    }

    /// <summary>
    /// Writes the newest entries of the local Application, Security and System event logs to one
    /// text file per log, e.g. System_evntLog.log.
    /// </summary>
    class TelvatixEventLogCollector : CollectorBase 
    {
        /// <summary>
        /// Upper bound on the number of entries written per log.
        /// </summary>
        private int mNumOfLogsToCollect;
        private string[] mLogsToCollect = { "Application", "Security", "System"};
        public TelvatixEventLogCollector(IOutputCallBack callBack, string outputDirName, int numOfLogs) : base(callBack, outputDirName) 
        {
            mNumOfLogsToCollect = numOfLogs;
        }
        public override void collect()
        {
            foreach (String logName in mLogsToCollect)
            {
                WriteLog(String.Format("INFO: Collecting {0} Event Log", logName));

                StreamWriter streamWriter = null;
                // Each log has its own try, so a failure on one log is logged and the next log is
                // still processed.
                try
                {
                    String EventLogFile = mOutputDirName + Path.DirectorySeparatorChar + logName + "_evntLog.log";
                    streamWriter = File.CreateText(EventLogFile);
                    // Create EventLog type clas and read system global event log
                    EventLog eventLog = new EventLog();
                    eventLog.Log = logName;
                    // "." selects the local machine.
                    eventLog.MachineName = ".";

                    // Entries are indexed oldest first, so the last N are taken: with 500 entries
                    // and N = 100, beginIndex is 400 and endIndex 499; with 50 entries all are
                    // taken from 0; with none, endIndex is -1, the loop does not run and the file
                    // stays empty.
                    int beginIndex = eventLog.Entries.Count <= mNumOfLogsToCollect ? 0 : eventLog.Entries.Count - mNumOfLogsToCollect;
                    int endIndex = eventLog.Entries.Count - 1;

                    // Walking downward puts the newest entry first in the file.
                    for (int i = endIndex; i >= beginIndex; i--)
                    {
                        EventLogEntry entry = eventLog.Entries[i];

                        StringBuilder logEntryMsg = new StringBuilder();
                        logEntryMsg.Append(String.Format("RecordNumber                 : {0}{1}", entry.Index, streamWriter.NewLine));
                        logEntryMsg.Append(String.Format("EventType                    : {0}{1}", entry.EntryType, streamWriter.NewLine));
                        logEntryMsg.Append(String.Format("EventID                      : {0}{1}", entry.InstanceId, streamWriter.NewLine));
                        logEntryMsg.Append(String.Format("Message                      : {0}{1}", entry.Message, streamWriter.NewLine));
                        // ReplacementStrings are the values inserted into the event's message
                        // text, joined with commas.
                        logEntryMsg.Append(String.Format("StringInserts                : {0}{1}", String.Join(",",entry.ReplacementStrings), streamWriter.NewLine));
                        logEntryMsg.Append(String.Format("SourceName                   : {0}{1}", entry.Source, streamWriter.NewLine));
                        logEntryMsg.Append(String.Format("TimeGenerated                : {0}{1}", entry.TimeGenerated, streamWriter.NewLine));
                        logEntryMsg.Append(String.Format("TimeWritten                  : {0}{1}", entry.TimeWritten, streamWriter.NewLine));
                        logEntryMsg.Append(String.Format("-----------------------------------------------------------{0}", streamWriter.NewLine.ToString()));
                        streamWriter.Write(logEntryMsg.ToString());
                    }
                    // Close flushes buffered text to disk; on an exception the catch closes the
                    // writer instead, releasing the partly written file.
                    streamWriter.Close();
                    WriteLog(String.Format("INFO: Succeeded collecting {0} Event Log", logName));
                }
                catch (Exception e)
                {
                    WriteLog(String.Format("ERROR: Failed collecting {0} Event Log. {1}", logName, e.ToString()));
                    if (null != streamWriter)
                    {
                        streamWriter.Close();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs msinfo32 to write a text system report into the output directory, waiting a bounded
    /// time for it to finish.
    /// </summary>
    class MsInfoLogCollector : CollectorBase
    {
        private readonly string mMsInfoPath;
        private int mTimeOut;
        /// <summary>
        /// Fallback path; %ProgramFiles% is expanded when it is used.
        /// </summary>
        private readonly string mDefaultMsInfoPath = "%ProgramFiles%\\Common Files\\Microsoft Shared\\MSInfo\\msinfo32.exe";

        public MsInfoLogCollector(IOutputCallBack callBack, string outputDirName, string msinfo, int timeout)
            : base(callBack, outputDirName)
        {
            mTimeOut = timeout;
            // Environment variables in the configured path are expanded; if the result does not
            // exist the default is used, and collect() checks that path again before running.
            mMsInfoPath = Environment.ExpandEnvironmentVariables(msinfo);
            if (!File.Exists(mMsInfoPath))
            {
                WriteLog(String.Format("DEBUG: bad msinfo in config file '{0}' trying the default '{1}'",
                    mMsInfoPath, mDefaultMsInfoPath));
                mMsInfoPath = Environment.ExpandEnvironmentVariables(mDefaultMsInfoPath);
            }
        }

        public override void collect()
        {
            WriteLog(String.Format("INFO: Collecting the TELVATIX's System Information (msinfo32), timeout = {0} seconds",
                    mTimeOut));
            if (!File.Exists(mMsInfoPath))
            {
                WriteLog(String.Format("WARN: msinfo32.exe - '{0}' is missing.", mMsInfoPath));
                return;
            }

            // The report is written to msinfo32.txt in the output directory; the quotes keep a
            // path containing spaces as a single argument.
            string argument = String.Format("/report \"{0}\\msinfo32.txt\"", mOutputDirName);
            WriteLog(String.Format("DEBUG: {0} {1}", mMsInfoPath, argument));
            Process p = Process.Start(mMsInfoPath, argument);
            // mTimeOut is in seconds and is converted to milliseconds, e.g. 300 waits up to 300000
            // ms; WaitForExit returns after that even if the process is still running, which
            // HasExited then detects.
            p.WaitForExit(mTimeOut * 1000);
            if (!p.HasExited)
            {
                p.Kill();
                WriteLog("ERROR: msinfo32 process killed on timeout");
            }
            else
            {
                // ExitCode is read only here because it is available only after the process has
                // exited.
                if (p.ExitCode != 0)
                {
                    WriteLog(String.Format("ERROR: msinfo32 process failed exit code = {0}", p.ExitCode));
                }
                else
                {
                    WriteLog("INFO: Collecting the TELVATIX's System Information (msinfo32) succeeded");
                }
            }
        }
    }

    /// <summary>
    /// Writes the current database's collation, version and compatibility level into an .info file
    /// in the output directory, headed by the query text.
    /// </summary>
    class TelvatixDbLocaleCollector : CollectorBase
    {
        /// <summary>
        /// db_name() limits the result to the connection's own database; the version is cast to int
        /// so it can be read with GetInt32.
        /// </summary>
        private string mDbInfoQuery = "SELECT dtb.collation_name AS [Collation], " +
                 "CAST(DATABASEPROPERTYEX(dtb.name, 'Version') AS int) AS [Version], " +
                 "dtb.compatibility_level AS [CompatibilityLevel] FROM master.sys.databases AS dtb where name = db_name()";

        private string mConnectionString = null;
        private string mTelvatixDbInfoFile;

        public TelvatixDbLocaleCollector(IOutputCallBack callBack, string outputDirName, string connectionString) :
                base(callBack, outputDirName)
        {
            mConnectionString = connectionString;
            mTelvatixDbInfoFile = mOutputDirName + Path.DirectorySeparatorChar + "Telvatix_db.info";
        }

        public override void collect()
        {
            WriteLog("INFO: Collecting database locality information");
            SqlDataReader rdr = null;
            SqlConnection conn = new SqlConnection(mConnectionString);
            StreamWriter infoFile = File.CreateText(mTelvatixDbInfoFile);
            StringBuilder infoMsg = new StringBuilder();
            infoMsg.Append(String.Format("Output of sql command '{0}'{1}", mDbInfoQuery, infoFile.NewLine));
            try
            {
                conn.Open();
                WriteLog(String.Format("DEBUG: TelvatixDbLocaleCollector, query = '{0}'", mDbInfoQuery));
                SqlCommand cmd = new SqlCommand(mDbInfoQuery, conn);
                rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                if (rdr.Read())
                {
                    String collation = rdr.GetString(0);
                    int ver = rdr.GetInt32(1);
                    // compatibility_level is a tinyint column, so it is read with GetByte;
                    // GetInt32 would throw an InvalidCastException.
                    int compatibilityLevel = rdr.GetByte(2);

                    infoMsg.Append(String.Format("collation = '{0}'{1}", collation, infoFile.NewLine));
                    infoMsg.Append(String.Format("version = '{0}'{1}", ver , infoFile.NewLine));
                    infoMsg.Append(String.Format("CompatibilityLevel = '{0}'{1}", compatibilityLevel, infoFile.NewLine));

                    infoFile.Write(infoMsg.ToString());
                }
                else
                {
                    infoMsg.Append(String.Format("ERROR: No Data in SqlDataReader{0}", infoFile.NewLine));
                }

                // Success is logged whenever no exception occurred, including when no row was
                // returned.
                WriteLog("INFO: Collection of database locality information - Succeeded");
            }
            catch (Exception e)
            {
                WriteLog(String.Format("ERROR: Collection of database locality information - '{0}'", e.ToString()));
            }
            finally
            {
                if (null != rdr)
                {
                    rdr.Close();
                }
                if (ConnectionState.Open == conn.State)
                {
                    conn.Close();
                }
                if (null != infoFile)
                {
                    infoFile.Close();
                }
            }
        }
    }
}
