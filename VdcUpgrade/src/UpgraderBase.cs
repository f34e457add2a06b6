/*
 * Shared base class and static unit queue of the upgrade. Steps and script managers call AddScript
 * and AddStoredProcedure to append DBRunnableUnits to one static list, and RunDBUnits executes
 * that list in order over one connection. The Add*DbUnits wrappers record the current stage before
 * delegating to ScriptManager. That stage, together with DbScriptsPath, decides which catalog
 * ConnectionString points at. All state is static, so BaseDirectoryPath, DbScriptsPath,
 * ScriptManager and the configuration must be set before units are added or run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Configuration;
using System.Security.Cryptography;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Transactions;
using log4net.Repository;
using VdcUtils;
using Microsoft.SqlServer.Management.Common;

namespace VdcUpgrade
{
    public abstract class UpgraderBase : IUpgrade
    {
        public static string BaseDirectoryPath;
        /// <summary>
        /// Catalog name substituted for $(dbname); it is set as a side effect of reading
        /// ConnectionString.
        /// </summary>
        private static string _db = string.Empty;
        /// <summary>
        /// Stage recorded by the Add*DbUnits wrappers; ConnectionString reads it to choose the
        /// history catalog.
        /// </summary>
        private static UpgradeStage _upgradeStage = UpgradeStage.NonTransactive;
        /// <summary>
        /// Static queue shared by every step and both script managers; RunDBUnits empties it only
        /// after all units succeed.
        /// </summary>
        private static readonly List<DBRunnableUnit> dbRunnableUnitList = new List<DBRunnableUnit>();
        /// <summary>
        /// Set by Upgrade or the Configuration setter. ConnectionString and the 4.4 fingerprint
        /// query read the connection string from it.
        /// </summary>
        protected static Configuration mConfiguration = null;
        
        public static void CompleteUpgrade()
        {
        }

        /// can be overriden to set more subtle restrictions.
        public virtual Version upgrateFrom()
        {
            return new Version("0.0.0.0");
        }

        /// can be overriden to set more subtle restrictions.
        public virtual Version upgradeTo()
        {
            return new Version("0.0.0.0");
        }
        
        /// <summary>
        /// The configuration is stored first because the step's UpgradeDb and UpgradeConfig read it
        /// through the static field. Errors are logged and rethrown, so the caller's
        /// TransactionScope never reaches Complete.
        /// </summary>
        public void Upgrade(Configuration config)
        {
            mConfiguration = config;
            try
            {
                QLogger.Instance.Info("Upgrade DB started");
                UpgradeDb();
                QLogger.Instance.Info("Upgrade DB Done.");
                QLogger.Instance.Info("Upgrade Config started");
                UpgradeConfig();
                QLogger.Instance.Info("Upgrade Config Done.");
            }
            catch (Exception ex)
            {
                QLogger.Instance.Error("Upgrade Failed: ", ex);
                throw;
            }
        }

        /// <summary>
        /// When the installed and assembly versions share Major.Minor, only a step returning true
        /// here is picked.
        /// </summary>
        public virtual bool IsReEntrant()
        {
            return false;
        }

        public virtual void UpgradeConfig()
        { }

        public virtual void UpgradeDb()
        { }

        public static string DbScriptsPath { get; set; }

        public static ScriptManagerBase ScriptManager { get; set; }

        /// <summary>
        /// The catalog depends on both the stage and the path: a DbScriptsPath ending in
        /// "dbscripts" means the main DB, anything else the history DB, which runs against master
        /// while non-transactive and telvatix_history otherwise.
        /// </summary>
        public static String ConnectionString
        {
            get
            {
                // Example: a DbScriptsPath ending in "DbHistoryScripts" lowers to
                // "dbhistoryscripts", which fails the suffix test. In the non-transactive stage
                // the stored catalog is then swapped for master, and _db becomes the history name.
                // A path ending in "dbScripts" keeps the string unchanged and sets _db to the main
                // name.
                string connectionString = mConfiguration.ConnectionStrings.ConnectionStrings["VdcDbConnection"].ConnectionString;

                string catalogValue = _upgradeStage == UpgradeStage.NonTransactive ? "Catalog=master" : "Catalog=telvatix_history";

                // If the string does not end with DbScripts (which is case insensitive), we may assume this is the History Db string
                if (!DbScriptsPath.ToLower().Trim().EndsWith("dbscripts"))
                {
                    // Assumes the stored string contains "Catalog=telvatix"; otherwise it is returned
                    // unchanged.
                    connectionString = connectionString.Replace("Catalog=telvatix", catalogValue);
                    _db = "telvatix_history";
                }
                else
                {
                    _db = "telvatix";
                }

                return connectionString;
            }
        }
        
        public static Configuration Configuration
        {
            set { mConfiguration = value; }
        }

        static private string ReplaceVariables(string script)
        {
            // Example: "$(dbname)" becomes the catalog name chosen by ConnectionString, and
            // "$(debug)" becomes the quoted literal 'false'. _db is only current if
            // ConnectionString was read first, which RunDBUnits does before any script.
            if (script.IndexOf("$") >= 0)
            {
                string[] variables = new string[] { "$(dbname)", "$(debug)" };
                string[] values = new string[] { _db, "'false'" };
                for (int i = 0; i < variables.Length; i++)
                {
                    script = script.Replace(variables[i], values[i]);
                }
            }
            return script;
        }

        static public void AddScript(string script)
        {
            dbRunnableUnitList.Add(new DBRunnableUnit(RunType.Script, script));
        }

        static public void AddStoredProcedure(string procedureName, SqlParameter[] parameters)
        {
            dbRunnableUnitList.Add(new DBRunnableUnit(RunType.StoredProcedure, procedureName, parameters));
        }

        /// <summary>
        /// Runs the queue in insertion order over one connection. indexOfScript counts finished
        /// units, so the catch block names the failing one, and sqlCommand holds the text or name
        /// last attempted.
        /// </summary>
        static public void RunDBUnits()
        {
            SqlConnection connection = null;
            string sqlCommand = string.Empty;
            int indexOfScript = 0;
            try
            {
                // Reading ConnectionString here also sets _db for ReplaceVariables. Inside the
                // TransactionScope of VersionUpdater.Upgrade, the connection enlists in that
                // transaction by default; during the non-transactive run there is none.
                connection = new SqlConnection(ConnectionString);

                // Scripts go through SMO's ServerConnection.ExecuteNonQuery because it runs
                // scripts split into batches by GO lines, which a plain SqlCommand rejects.
                Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(new Microsoft.SqlServer.Management.Common.ServerConnection(connection));

                connection.Open();

                foreach (DBRunnableUnit unit in dbRunnableUnitList)
                {
                    switch (unit.RunType)
                    {
                        case RunType.Script:
                            string fileName = Path.Combine(DbScriptsPath, unit.ScriptOrProcName);

                            // A missing file is logged and skipped but still counted, so later
                            // units still run.
                            if (File.Exists(fileName))
                            {
                                QLogger.Instance.InfoFormat("Run script entered filename: {0}", fileName);
                                // db scripts are expected to be UTF-8 encoded
                                
                                FileInfo file = new FileInfo(fileName);
                                sqlCommand = file.OpenText().ReadToEnd();

                                sqlCommand = ReplaceVariables(sqlCommand);

                                server.ConnectionContext.ExecuteNonQuery(sqlCommand);

                                // This is a workaround for the recurring issues with the script that creates the db.
                                if (unit.ScriptOrProcName.ToLower() == "create_db.sql")
                                {
                                    SqlConnection.ClearAllPools();
                                }
                            }
                            else
                            {
                                QLogger.Instance.WarnFormat("Cannot find script file {0}, skipping...", fileName);
                            }
                            indexOfScript++;
                            break;
                        case RunType.StoredProcedure:
                            sqlCommand = unit.ScriptOrProcName;
                            using (SqlCommand command = new SqlCommand(unit.ScriptOrProcName, connection))
                            {
                                // SqlParameters must be non-null here; AddStoredProcedure is the
                                // only shown way to queue a procedure unit.
                                foreach (SqlParameter p in unit.SqlParameters)
                                {
                                    command.Parameters.Add(p);
                                }
                                command.CommandType = CommandType.StoredProcedure;
                                command.ExecuteNonQuery();
                            }
                            indexOfScript++;
                            break;
                    }
                }
                // The queue is cleared only on success; after a failure the units stay queued.
                dbRunnableUnitList.Clear();
            }
            catch (Exception e)
            {
                // The caught exception is logged with the unit name and its text, then replaced by
                // a VdcUpgradeFailedException carrying that message.
                string exceptionMessage = String.Format("TELVATIX Upgrade failed. Db Runnable Unit name: {0} exception: {1}\nUnit code is: {2}", dbRunnableUnitList[indexOfScript].ScriptOrProcName, e, sqlCommand);
                QLogger.Instance.Error(exceptionMessage, e);
                throw new VdcUpgradeFailedException(exceptionMessage);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                        connection.Close();
                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Each wrapper sets the stage before delegating, so the units the manager queues run
        /// against the catalog that stage selects.
        /// </summary>
        static public void AddNonTransactiveDbUnits(List<IUpgrade> upgradeSteps)
        {
            _upgradeStage = UpgradeStage.NonTransactive;
            ScriptManager.AddNonTransactiveDbUnits(upgradeSteps);
        }

        static public void AddFirstUpgradeStepDbUnits()
        {
            _upgradeStage = UpgradeStage.FirstStep;
            ScriptManager.AddFirstUpgradeStepDbUnits();
        }

        static public void AddLastUpgradeStepDbUnits()
        {
            _upgradeStage = UpgradeStage.LastStep;
            ScriptManager.AddLastUpgradeStepDbUnits();
        }

    }
}
