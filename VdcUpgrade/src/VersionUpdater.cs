/*
 * CheckAndUpdate runs the upgrade in two passes over the same config file: first the main database
 * with its script folder and manager, then the history database. Each pass selects the versioned
 * steps between the installed Major.Minor and this assembly's, and runs the non-transactive units
 * outside any transaction. It then runs the steps in one TransactionScope between FirstUpgradeStep
 * and LastUpgradeStep, and the last of these executes every queued unit. Errors come back as the
 * returned message rather than as an exception. CopyConfigIfMissing separately restores the
 * service config from default.config.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VdcUtils;
using System.Configuration;
using System.Reflection;
using System.Transactions;
using System.Security.Cryptography;
using log4net;
using log4net.Config;

namespace VdcUpgrade
{
    public class VersionUpdater
    {
        public const string VDC_VERSION = "VdcVersion";
        public const string DEFAULT_CONFIG = "default.config";
        public const string service_config = "RhevManager.exe.config";
        public const string FILE_NOT_FOUND = "Default configuration file not found.";

        /// <summary>
        /// Does nothing when the service config exists. Otherwise it copies default.config beside
        /// it, or throws if that is missing too, then refreshes the sections so
        /// ConfigurationManager rereads them from the copied file.
        /// </summary>
        public static void CopyConfigIfMissing()
        {
            string base_dir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string fullNewFileName = Path.Combine(base_dir, service_config);
            string defaultFile = Path.Combine(base_dir, DEFAULT_CONFIG);
            if (!File.Exists(fullNewFileName))
            {
                QLogger.Instance.WarnFormat("{0} file could not be found in {1}", service_config, base_dir);
                if (!File.Exists(defaultFile))
                {
                    QLogger.Instance.Error(FILE_NOT_FOUND);
                    throw new Exception(FILE_NOT_FOUND);
                }

                QLogger.Instance.WarnFormat("Copying default config file {0} to {1} ", DEFAULT_CONFIG, service_config);
                File.Copy(defaultFile, fullNewFileName);
                Configuration defaultConfig = LoadConfig(fullNewFileName);
                // refreshes the configuration so that primitive system types will be visible
                foreach (ConfigurationSection cs in defaultConfig.Sections)
                {
                    ConfigurationManager.RefreshSection(cs.SectionInformation.Name);
                }
                // Mono enumerates the groups as their names and builds each section it enumerates
                // (some of its own fail to build): groups and sections are taken by name.
                foreach (string groupName in defaultConfig.SectionGroups.Keys)
                {
                    foreach (string sectionName in defaultConfig.SectionGroups[groupName].Sections.Keys)
                    {
                        ConfigurationManager.RefreshSection(groupName + "/" + sectionName);
                    }
                }
            }
        }

        public string CheckAndUpdate(string configFileName, string defaultConfigFileName, string version)
        {
            /// On error return string with exception message, upon success return empty string.
            QLogger.Instance.Info("Running upgrade scripts");
            QLogger.Instance.Info("-----------------------");
            string exceptionMessage = String.Empty;
            try
            {
                // Set before the existence check because the log and script paths below derive
                // from it.
                UpgraderBase.BaseDirectoryPath = Path.GetDirectoryName(configFileName);
                if (!File.Exists(configFileName))
                {
                    QLogger.Instance.Info("Previous version configuration file not found.");
                    throw new Exception("Previous version configuration file not found.");
                }


                string logFile = Path.Combine(UpgraderBase.BaseDirectoryPath,
                              "upgradeLog.config");
                // Logging for the run is configured from upgradeLog.config in the same directory.
                XmlConfigurator.Configure(new FileInfo(logFile));

                // Run Telvatix upgrades first
                UpgraderBase.ScriptManager = new TelvatixScriptManager();
                // ScriptManager and DbScriptsPath must both be set before Upgrade, because the
                // Add*DbUnits wrappers and ConnectionString read them. A failure in this pass
                // skips the history pass.
                UpgraderBase.DbScriptsPath = Path.Combine(UpgraderBase.BaseDirectoryPath, "dbScripts");
                Upgrade(configFileName, version);

                // Run History upgrades second
                UpgraderBase.ScriptManager = new TelvatixHistoryScriptManager();
                // The new manager starts with IsDbDropped false, so the main pass's flag does not
                // carry over.
                UpgraderBase.DbScriptsPath = Path.Combine(UpgraderBase.BaseDirectoryPath, "DbHistoryScripts");
                Upgrade(configFileName, version);
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message;
                QLogger.Instance.ErrorFormat(string.Format("{0}\n{1}"
                    , ex.Message
                    , ex.StackTrace));
            }
            return exceptionMessage;
        }

        /// <summary>
        /// Each pass also runs every step's UpgradeConfig, so config edits happen once per pass.
        /// </summary>
        private static void Upgrade(string configFileName, string version)
        {
            Configuration configuration = LoadConfig(configFileName);
            List<IUpgrade> upgradeSteps = GetUpgradeSteps(version);

            UpgraderBase.Configuration = configuration;
            UpgraderBase.AddNonTransactiveDbUnits(upgradeSteps);
            // Runs the non-transactive units before any transaction exists, so a later rollback
            // does not undo them.
            UpgraderBase.RunDBUnits();
            // The requested timeout is capped by TransactionManager.MaximumTimeout. If any step
            // throws, Complete is skipped and disposing the scope rolls back the enlisted database
            // work, but config files already written stay changed.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, TimeSpan.MaxValue))
            {
                if (UpgraderBase.ScriptManager.IsDbDropped)
                {
                    // In case the DB is going to be dropped, there is no point in executing all upgrade steps
                    upgradeSteps.Clear();
                    // Only the bracketing steps remain, so the recreated database gets the first-
                    // and last-stage units and no versioned step's UpgradeDb or UpgradeConfig
                    // runs.
                    upgradeSteps.Insert(0, new FirstUpgradeStep());
                    upgradeSteps.Add(new LastUpgradeStep());
                }
                foreach (IUpgrade step in upgradeSteps)
                {
                    QLogger.Instance.InfoFormat("upgrade step {0} entered.", step.GetType());
                    // Versioned steps only queue units; the LastUpgradeStep at the end of the list
                    // runs them all inside this scope.
                    step.Upgrade(configuration);
                }
                scope.Complete();
            }
        }

        static private Configuration LoadConfig(string configFileName)
        {
            /// open app config
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = configFileName };
            Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            return configuration;
        }

        static private List<IUpgrade> GetUpgradeSteps(string version)
        {
            List<IUpgrade> upgradeSteps = new List<IUpgrade>();
            Assembly ass = Assembly.GetExecutingAssembly();
            Version assemblyVersion = ass.GetName().Version;
            assemblyVersion = new Version(assemblyVersion.Major, assemblyVersion.Minor, 0, 0);
            Version currentVersion = new Version(version);
            currentVersion = new Version(currentVersion.Major, currentVersion.Minor, 0, 0);

            if (currentVersion > assemblyVersion)
                throw new Exception(String.Format("Vdc version: {0} is smaller then the version in the configuration file :{1}. Trying to install illegal version.", currentVersion, assemblyVersion));

            if (currentVersion <= assemblyVersion)
            {
                foreach (Type type in ass.GetTypes())
                {
                    // Interfaces are matched by name. The abstract base and the two bracketing
                    // steps are excluded, so they are neither instantiated nor selected here.
                    if (type.GetInterface(typeof(IUpgrade).Name) != null)
                        if (type != typeof(UpgraderBase) && type != typeof(FirstUpgradeStep) &&
                            type != typeof(LastUpgradeStep) )
                        {
                            IUpgrade step = (IUpgrade)ass.CreateInstance(type.FullName);

                            // Example: with 4.3 installed and a 4.5 assembly, the steps from 4.3
                            // to 4.4, 4.4 to 4.4, 4.4 to 4.5 and 4.5 to 4.5 pass, re-entrant ones
                            // included. The 4.2-to-4.3 step fails the first test.
                            if (step.upgrateFrom() >= currentVersion && step.upgradeTo() <= assemblyVersion)
                            {
                                // With equal versions, a matching step must be re-entrant. The
                                // first match found in GetTypes order ends the scan either way, so
                                // at most one step is chosen.
                                if (currentVersion == assemblyVersion && step.IsReEntrant())
                                {
                                    upgradeSteps.Add(step);
                                    break;
                                }
                                else if (currentVersion < assemblyVersion) 
                                {
                                    upgradeSteps.Add(step);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                }
            }
            if (upgradeSteps.Count > 0)
            {
                // Sorted by upgrateFrom alone. List.Sort is not stable, so steps with the same
                // start version have no fixed relative order.
                upgradeSteps.Sort(new UpgradeComparer());
                upgradeSteps.Insert(0, new FirstUpgradeStep());
                upgradeSteps.Add(new LastUpgradeStep());
            }
            return upgradeSteps;
        }
    }

    public class UpgradeComparer : System.Collections.Generic.IComparer<IUpgrade>
    {
        /// <summary>
        /// Orders steps by their upgrateFrom version alone.
        /// </summary>
        public int Compare(IUpgrade x, IUpgrade y)
        {
            return x.upgrateFrom().CompareTo(y.upgrateFrom());
        }
    }
}
