using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using VdcBLL;
using VdcCommon.Users;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcUtils;
using Xunit;

namespace Tests.BllJobs
{
    /// <summary>
    /// The backend as the service starts it: Backend.Instance.Initialize() once per process (options
    /// from the database, the resource manager, the async task manager, the licence and the other
    /// managers), its log caught while it starts. A signed-in super user (option AdUserId, given the
    /// super user role by insert_predefined_roles.sql) is put into a session the way the login
    /// command does it: the licence stays in force, so no login passes and the jobs begin behind it.
    /// Restores the configuration source it found.
    /// </summary>
    public class BackendStart : IDisposable
    {
        private static readonly object InitLock = new object();

        private readonly IConfigUtilsInterface _previousConfig;
        private readonly bool _userAdded;

        public BackendStart()
        {
            _previousConfig = Config.ConfigUtils;
            if (!EnsureStarted())
            {
                Config.ConfigUtils = new DBConfigUtils();
            }

            UserId = new Guid(Config.GetValue<string>(ConfigValues.AdUserId));
            if (DbFacade.Instance.GetUserByUserId(UserId) == null)
            {
                DbFacade.Instance.AddDbUser(new DbUser { user_id = UserId, username = "admin", name = "admin", domain = "vdc.local", groups = "", role = "" });
                _userAdded = true;
            }
            SessionId = Guid.NewGuid().ToString();
            SessionContainer.Instance.SetData(SessionId, "VdcUser", new VdcUser(UserId, "admin", "vdc.local"));
        }

        /// <summary>
        /// Starts the backend once per process (other fixtures that need it call this too) and keeps
        /// what it logged while it started. False when it had been started before.
        /// </summary>
        public static bool EnsureStarted()
        {
            lock (InitLock)
            {
                if (Backend.Instance.ResourceManager != null)
                {
                    return false;
                }
                MemoryAppender appender = new MemoryAppender();
                Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
                Level level = hierarchy.Root.Level;
                hierarchy.Root.Level = Level.Debug;
                hierarchy.Root.AddAppender(appender);
                hierarchy.Configured = true;
                try
                {
                    Backend.Instance.Initialize();
                }
                finally
                {
                    hierarchy.Root.RemoveAppender(appender);
                    hierarchy.Root.Level = level;
                }
                StartLog = appender.GetEvents().Select(e => e.RenderedMessage).ToList();
                return true;
            }
        }

        /// <summary>What the backend logged while this process started it (null when it was started without EnsureStarted).</summary>
        public static List<string> StartLog { get; private set; }

        public string SessionId { get; private set; }

        public Guid UserId { get; private set; }

        /// <summary>A name no other run uses.</summary>
        public static string Name(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public void Dispose()
        {
            SessionContainer.Instance.SetData(SessionId, "VdcUser", null);
            if (_userAdded)
            {
                DbFacade.Instance.RemoveDbUser(UserId);
            }
            Config.ConfigUtils = _previousConfig;
        }
    }

    [CollectionDefinition("BllJobs", DisableParallelization = true)]
    public class BllJobsCollection : ICollectionFixture<BackendStart>
    {
    }
}
