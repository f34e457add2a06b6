using System;
using VdcBLL;
using VdcCommon.Users;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcUtils;
using Xunit;

namespace Tests.BllHosts
{
    /// <summary>
    /// The backend as the service starts it (Backend.Instance.Initialize(), once per process through
    /// Tests.BllJobs.BackendStart.EnsureStarted(): configuration from the
    /// database, the in-process resource manager that monitors the hosts, the async task manager), with
    /// the host agent's connection in plain HTTP (option UseSecureConnectionWithServers false in the
    /// database) and a signed-in super user put into a session the way the login command does it (the
    /// licence check stays: without a licence file no login passes, so the tests begin behind it).
    /// Restores the option and the configuration source at the end.
    /// </summary>
    public class BackendSession : IDisposable
    {
        private readonly IConfigUtilsInterface _previousConfig;
        private readonly VdcOption _secureOption;
        private readonly string _secureValue;
        private readonly bool _userAdded;

        public BackendSession()
        {
            _previousConfig = Config.ConfigUtils;
            _secureOption = DbFacade.Instance.GetVdcOptionByName(ConfigValues.UseSecureConnectionWithServers.ToString(), "general");
            _secureValue = _secureOption.option_value;
            _secureOption.option_value = "false";
            DbFacade.Instance.UpdateVdcOption(_secureOption);
            // once per process (tests/BllJobs starts it and keeps its start log); when started before,
            // the configuration is read anew from the database
            if (!Tests.BllJobs.BackendStart.EnsureStarted())
            {
                Config.ConfigUtils = new DBConfigUtils();
            }

            // the directory administrator (option AdUserId) holds the super user role (insert_predefined_roles.sql)
            UserId = new Guid(Config.GetValue<string>(ConfigValues.AdUserId));
            if (DbFacade.Instance.GetUserByUserId(UserId) == null)
            {
                DbFacade.Instance.AddDbUser(new DbUser { user_id = UserId, username = "admin", name = "admin", domain = "vdc.local", groups = "", role = "" });
                _userAdded = true;
            }
            SessionId = Guid.NewGuid().ToString();
            SessionContainer.Instance.SetData(SessionId, "VdcUser", new VdcUser(UserId, "admin", "vdc.local"));
        }

        public string SessionId { get; private set; }

        public Guid UserId { get; private set; }

        /// <summary>A name no other run uses.</summary>
        public static string Name(string prefix)
        {
            return prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public void Dispose()
        {
            SessionContainer.Instance.SetData(SessionId, "VdcUser", null);
            if (_userAdded)
            {
                DbFacade.Instance.RemoveDbUser(UserId);
            }
            _secureOption.option_value = _secureValue;
            DbFacade.Instance.UpdateVdcOption(_secureOption);
            Config.ConfigUtils = _previousConfig;
        }
    }

    // run alone: it swaps the process's configuration source and a database option
    [CollectionDefinition("BllHosts", DisableParallelization = true)]
    public class BllHostsCollection : ICollectionFixture<BackendSession>
    {
    }
}
