using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Reflection;
using Npgsql;
using TalmeNoDWHService;
using Xunit;

namespace Tests.DWHService
{
    /// <summary>
    /// The members under test are private statics of SolideICEDWH and are reached by reflection.
    /// </summary>
    public class SolideICEDWHTests
    {
        // as the data layer sets it (stubs/EnterpriseLibrary.Data), before Npgsql is first used in the process
        static SolideICEDWHTests()
        {
            // The static constructor runs before any test of this class, so the switch is set
            // before these tests first use Npgsql.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        /// <summary>
        /// Only non-public static methods are searched. Exceptions from the method come back
        /// wrapped in TargetInvocationException.
        /// </summary>
        static object Call(string method, params object[] args)
        {
            return typeof(SolideICEDWH).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        static string Secure(string connectionString)
        {
            return (string)Call("SecureConnectionString", connectionString);
        }

        // The connect job logs its connection string: the password never reaches the log.
        [Fact]
        public void LoggedConnectionStringDropsThePassword()
        {
            // Everything from the password key onwards is dropped, including Initial Catalog here.
            // Both Password= and PWD= count as the password key.
            Assert.Equal("Data Source=127.0.0.1;User ID=dwh;", Secure("Data Source=127.0.0.1;User ID=dwh;Password=s3cret;Initial Catalog=h"));
            Assert.Equal("Data Source=127.0.0.1;", Secure("Data Source=127.0.0.1;PWD=s3cret"));
        }

        static object Sql(string connectionString, string text, params object[] values)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(text, connection))
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Values bind by position: the first is @p0, the second @p1. A value used
                        // twice in the SQL is passed once.
                        command.Parameters.AddWithValue("p" + i, values[i]);
                    }
                    // This returns the first column of the first row, or null when the statement
                    // returns no rows.
                    return command.ExecuteScalar();
                }
            }
        }

        // The sampling and aggregation jobs as the threads run them, on the service's connection (the
        // history database through the SQL Server stand-in): a host and a VM of the main database come
        // into the history's configuration, get a sample of their statistics and an hourly row.
        [Fact]
        public void SamplingAndAggregationKeepTheHostsAndVmsHistory()
        {
            string main = ConfigurationManager.ConnectionStrings["VdcDbConnection"].ConnectionString;
            // The history database is on the same server as the main one, under the name
            // telvatix_history.
            string history = new NpgsqlConnectionStringBuilder(main) { Database = "telvatix_history" }.ConnectionString;
            string name = "dwh-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Guid vm = Guid.NewGuid();
            int host = (int)Sql(main, "INSERT INTO vds_static (vds_name, host_name, vds_group_id) VALUES (@p0, @p0, 0) RETURNING vds_id", name);
            // Older history rows for this host id are cleared, so the samples = 1 checks count
            // only this run's rows.
            Sql(history, "DELETE FROM host_samples_history WHERE host_id = @p0; DELETE FROM host_hourly_history WHERE host_id = @p0", host);
            // The host has status 3 and 37 % CPU. The VM has status 1, runs on that host and uses
            // 12 % memory.
            Sql(main, "INSERT INTO vds_dynamic (vds_id, status) VALUES (@p0, 3); INSERT INTO vds_statistics (vds_id, usage_cpu_percent) VALUES (@p0, 37);" +
                "INSERT INTO vm_static (vm_guid, vm_name, mem_size_mb, vmt_guid, vds_group_id) VALUES (@p1, @p2, 256, @p3, 0);" +
                "INSERT INTO vm_dynamic (vm_guid, status, run_on_vds) VALUES (@p1, 1, @p0); INSERT INTO vm_statistics (vm_guid, usage_mem_percent) VALUES (@p1, 12)",
                host, vm, name, Guid.Empty);
            try
            {
                string connection = ConfigurationManager.ConnectionStrings["VdcHistoryDbConnection"].ConnectionString;
                // Both the connection string and the connection are set directly on the private
                // static fields.
                typeof(SolideICEDWH).GetField("_connectionStr", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, connection);
                typeof(SolideICEDWH).GetField("_connection", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new SqlConnection(connection));
                Call("Connect");
                // Configuration sync runs first so the host and VM reach the history
                // configuration. Sampling comes before aggregation: one sample becomes an hourly
                // row with samples = 1.
                Call("ExecuteSP", "dwh_configuration_sync", "Configuration", "Last Configuration Updated At {0}");
                Call("ExecuteSP", "dwh_history_add", "Sampling", "Last History Collected At {0}");
                Call("ExecuteSP", "dwh_history_aggregate", "Aggregation", "Last History Aggregated At {0}");
                // This runs before the asserts, which read the history through connections of
                // their own.
                SolideICEDWH.onStop();

                Assert.Equal(name, Sql(history, "SELECT host_name FROM host_configuration WHERE host_id = @p0 AND delete_date IS NULL", host));
                Assert.Equal(name, Sql(history, "SELECT vm_name FROM vm_configuration WHERE vm_id = @p0", vm));
                Assert.Equal(37, Sql(history, "SELECT cpu_usage_percent FROM host_samples_history WHERE host_id = @p0 AND host_status = 3", host));
                Assert.Equal(host, Sql(history, "SELECT run_on_host FROM vm_samples_history WHERE vm_id = @p0 AND memory_usage_percent = 12", vm));
                Assert.Equal(1, Sql(history, "SELECT samples FROM host_hourly_history WHERE host_id = @p0 AND cpu_usage_percent = 37", host));
                Assert.Equal(1, Sql(history, "SELECT samples FROM vm_hourly_history WHERE vm_id = @p0 AND memory_usage_percent = 12", vm));
            }
            finally
            {
                // Rows that refer to others are deleted before the rows they refer to: statistics,
                // then dynamic, then static. History rows are left in place.
                Sql(main, "DELETE FROM vm_statistics WHERE vm_guid = @p1; DELETE FROM vm_dynamic WHERE vm_guid = @p1; DELETE FROM vm_static WHERE vm_guid = @p1;" +
                    "DELETE FROM vds_statistics WHERE vds_id = @p0; DELETE FROM vds_dynamic WHERE vds_id = @p0; DELETE FROM vds_static WHERE vds_id = @p0", host, vm);
            }
        }
    }
}
