using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using Npgsql;
using Xunit;

namespace Tests.DBUtils
{
    /// <summary>
    /// The tests' database (VdcDbConnection, in Npgsql's keywords) as SQL Server's client names it,
    /// reached through the SQL Server stand-in on 127.0.0.1:1433 (started by .ci/run).
    /// </summary>
    public static class SqlStandIn
    {
        // as the data layer sets it (stubs/EnterpriseLibrary.Data), before Npgsql is first used in the process
        static SqlStandIn()
        {
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        public static string ConnectionString
        {
            get
            {
                var pg = new NpgsqlConnectionStringBuilder(Database);
                return new SqlConnectionStringBuilder { DataSource = "127.0.0.1", InitialCatalog = pg.Database, UserID = pg.Username, Password = pg.Password }.ConnectionString;
            }
        }

        private static string _database;

        /// <summary>The tests' connection (read once: the ISO uploader refreshes the process's sections
        /// from its own config); in an application domain of a program, the connection the test handed it
        /// as the domain's data VdcDbConnection.</summary>
        private static string Database
        {
            get
            {
                var settings = _database == null ? ConfigurationManager.ConnectionStrings["VdcDbConnection"] : null;
                return _database ?? (_database = settings != null ? settings.ConnectionString : (string)AppDomain.CurrentDomain.GetData("VdcDbConnection"));
            }
        }

        /// <summary>Runs SQL on the tests' database directly (PostgreSQL).</summary>
        public static object Run(string sql)
        {
            using (var connection = new NpgsqlConnection(Database))
            {
                connection.Open();
                return new NpgsqlCommand(sql, connection).ExecuteScalar();
            }
        }
    }

    public class DBUtilsTests
    {
        private const string Admin = "'9b9002d1-ec33-4083-8a7b-31f6b8931648'", SuperUser = "'00000000-0000-0000-0000-000000000001'";

        [Fact]
        public void DatabaseCheckConfigSyncAndOptionValues()
        {
            var utils = new global::DBUtils.DBUtils();
            string cs = SqlStandIn.ConnectionString, db = new SqlConnectionStringBuilder(cs).InitialCatalog;
            Assert.Equal("yes", utils.IsDBExists(cs, db));
            Assert.Equal("no", utils.IsDBExists(cs, db + "_none"));

            // an option the configuration file names and the administrator's super user role, both missing, come back
            SqlStandIn.Run("DELETE FROM vdc_options WHERE option_name = 'SearchResultsLimit'; DELETE FROM permissions WHERE ad_element_id = " + Admin);
            try
            {
                Assert.Equal(string.Empty, utils.SyncConfig(cs, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FieldsInVDCConfig.xml")));
                Assert.Equal(string.Empty, utils.GetConfigValue(cs, "SearchResultsLimit", null));
                Assert.Equal(1L, SqlStandIn.Run("SELECT count(*) FROM permissions WHERE role_id = " + SuperUser + " AND ad_element_id = " + Admin));
            }
            finally
            {
                SqlStandIn.Run("UPDATE vdc_options SET option_value = '100' WHERE option_name = 'SearchResultsLimit'; DELETE FROM permissions WHERE ad_element_id = " + Admin +
                    "; INSERT INTO permissions (id, role_id, ad_element_id, is_readonly) VALUES (" + SuperUser + ", " + SuperUser + ", " + Admin + ", TRUE)");
            }
            Assert.Equal("cannot find file /nonexistent/FieldsInVDCConfig.xml", utils.SyncConfig(cs, "/nonexistent/FieldsInVDCConfig.xml"));

            Assert.Equal("RHEV-toolsSetup_", utils.GetConfigValue(cs, "GuestToolsSetupIsoPrefix", "general"));
            Assert.Null(utils.GetConfigValue(cs, "NoSuchOption", "general"));
        }
    }
}
