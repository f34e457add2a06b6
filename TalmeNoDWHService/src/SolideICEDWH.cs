/*
 * Runs this service's periodic database work. It opens one SqlConnection from the
 * VdcHistoryDbConnection connection string, then queues two thread-pool loops that call stored
 * procedures on it: sampling every few seconds and aggregation every few minutes. Both loops hold
 * _locker around their calls, so only one command uses the connection at a time. Any failure is
 * logged and passed to ReconnectIfDisconnected, which closes a damaged connection or reopens a
 * closed one, so the loops keep running. onStart sets up the connection before queuing the loops,
 * and onStop only closes it.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using VdcUtils;
using System.ServiceProcess;
using System.Threading;
using System.Data;
using System.Data.Common;

namespace TalmeNoDWHService
{
    public class SolideICEDWH
    {
        /// <summary>
        /// Serializes every use of _connection between the sampling loop, the aggregation loop and
        /// ReconnectIfDisconnected.
        /// </summary>
        private readonly static Object _locker = new Object();
        private const int MILISEC_IN_SEC = 1000;
        private const int MILISEC_IN_MINUTE = 60 * MILISEC_IN_SEC;
        private const int MILISEC_IN_HOUR = 60 * MILISEC_IN_MINUTE;

        /// <summary>
        /// Created once in onStart and shared by both worker loops; it is never replaced, only
        /// closed and reopened.
        /// </summary>
        private static SqlConnection _connection = null;
        private static string _connectionStr;

        public static void onStart()
        {
            // initialize connection
            _connectionStr = ConfigurationManager.ConnectionStrings["VdcHistoryDbConnection"].ConnectionString;
            _connection = new SqlConnection(_connectionStr);
            // Connect logs errors instead of throwing them, so the loops are queued even if this
            // first open fails; their first call then fails and starts recovery.
            Connect();

            // start threads
            ThreadPool.QueueUserWorkItem(DoSampling);
            ThreadPool.QueueUserWorkItem(DoAggregation);
        }

        public static void onStop()
        {
            // This only closes the connection; nothing here signals the loops queued by onStart.
            _connection.Close();
            QLogger.Instance.Debug("Closing connection to the database...");
        }

        private static void Connect()
        {
            try
            {
                _connection.Open();
                QLogger.Instance.DebugFormat("Connecting to the database using connection string:\n{0}", SecureConnectionString(_connectionStr));
            }
            catch (Exception e)
            {
                LogError(e);
            }
        }

        private static void LogError(Exception e)
        {
            string msg = string.Format("Error Message:\n{0}\nStack Trace:\n{1}", e.Message, e.StackTrace);
            QLogger.Instance.Error(msg);
        }

        private static void DoSampling(object status)
        {
            QLogger.Instance.Debug("Sampling thread started ...");

            int rate;
            //read sampling rate from app.config
            bool passed = Int32.TryParse(ConfigurationManager.AppSettings["SamplingRateInSeconds"], out rate) ;
            if (passed) {
                // Converts seconds to milliseconds: a setting of 30 gives 30,000 ms between runs,
                // and a missing or non-numeric value falls back to 60,000 ms.
                rate *= MILISEC_IN_SEC;
            } else {
                QLogger.Instance.WarnFormat("Failed to read [SamplingRateInSeconds] value from config file, using default of {0} seconds", 60);
                rate = MILISEC_IN_MINUTE;
            }
            QLogger.Instance.DebugFormat("Sampling thread is configured to run each {0} seconds", rate/MILISEC_IN_SEC);

            // A configured value of zero or less skips the loop, so the thread logs its rate and
            // ends without sampling.
            if (rate > 0) {
                while (true)
                {
                    try
                    {
                        // Sleeping first means the first sampling happens one full interval after
                        // start.
                        Thread.Sleep(rate);
                        lock (_locker)
                        {
                            // Both procedures run under one lock, so aggregation cannot run
                            // between the configuration sync and the history add; if the sync
                            // throws, the history add is skipped for that round.
                            ExecuteSP("dwh_configuration_sync", "Configuration", "Last Configuration Updated At {0}");
                            ExecuteSP("dwh_history_add", "Sampling", "Last History Collected At {0}");
                        }
                    }
                    catch (SqlException e)
                    {
                        LogError(e);
                        ReconnectIfDisconnected();
                    }
                    catch (ThreadAbortException)
                    {
                        // Mono aborts the service's threads when it stops (.NET ends them without
                        // running handlers): no lost connection to log and reopen; the abort goes on.
                    }
                    catch (Exception e)
                    {
                        LogError(e);
                        ReconnectIfDisconnected();
                    }
                }
            }
        }

        private static void DoAggregation(object status)
        {
            QLogger.Instance.Debug("Aggregation thread started ...");

            int rate;
            //read aggregation rate from app.config
            bool passed = Int32.TryParse(ConfigurationManager.AppSettings["AggregationRateInMinutes"], out rate) ;
            if (passed) {
                // A setting of 15 gives 900,000 ms; the default is 3,600,000 ms, one hour. As in
                // DoSampling, zero or less ends the thread without looping.
                rate *= MILISEC_IN_MINUTE;
            } else {
                QLogger.Instance.WarnFormat("Failed to read [AggregationRateInMinutes] value from config file, using default of {0} minutes", 60);
                rate = MILISEC_IN_HOUR;
            }
            QLogger.Instance.DebugFormat("Aggregation thread is configured to run each {0} minutes", rate/MILISEC_IN_MINUTE);

            if (rate > 0) {
                while (true)
                {
                    Thread.Sleep(rate);

                    try
                    {
                        lock (_locker)
                        {
                            ExecuteSP("dwh_history_aggregate", "Aggregation", "Last History Aggregated At {0}");
                        }
                    }
                    catch (SqlException e)
                    {
                        LogError(e);
                        ReconnectIfDisconnected();
                    }
                    catch (ThreadAbortException)
                    {
                        // Mono aborts the service's threads when it stops (.NET ends them without
                        // running handlers): no lost connection to log and reopen; the abort goes on.
                    }
                    catch (Exception e)
                    {
                        LogError(e);
                        ReconnectIfDisconnected();
                    }
                }
            }
        }

        private static void ExecuteSP(string spName, string description, string msg)
        {
            int timeout;
            // Read on every call, so a change to the setting applies per command; a missing or
            // unparsable value gives a 120-second timeout.
            bool passed = Int32.TryParse(ConfigurationManager.AppSettings["SqlCommandTimeout"], out timeout) ;
            if (!passed) {
                timeout = 120;
            }

            using (SqlCommand cmd = new SqlCommand(spName))
            {
                cmd.CommandTimeout = timeout;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Connection = _connection;
                QLogger.Instance.Debug(description + " transaction started");
                // Runs on the shared connection and throws if it is not open; the callers' catch
                // blocks turn that into a reconnect attempt.
                cmd.ExecuteNonQuery();
                QLogger.Instance.DebugFormat("Executing SP: {0}", spName);
                QLogger.Instance.Debug(description + " transaction commited");
                QLogger.Instance.InfoFormat(msg, DateTime.Now);
            }
        }

        private static void ReconnectIfDisconnected()
        {
            lock (_locker) {
            // Each failure gets one step: a connection in any state but Closed is closed now, and
            // a closed one is reopened. After a failed call on an open connection, the next call
            // fails on the closed connection, and that failure reopens it.
            if(_connection.State != ConnectionState.Closed){
                try {
                    QLogger.Instance.Debug("Trying to close a damaged database connection...");
                    _connection.Close();
                } catch(Exception e) {
                    LogError(e);
                }
            } else {
                QLogger.Instance.Debug("Connection to the database lost, try to reconnect...");
                Connect();
           }
            }
        }

     private static string SecureConnectionString(string connectionString)
     {
         // Cuts everything from the first password= key onward, or from pwd= if there is none,
         // case-insensitively: "Server=a;Password=b;Timeout=5" becomes "Server=a;". A string with
         // neither key is returned unchanged.
         int index = connectionString.IndexOf("password=", StringComparison.OrdinalIgnoreCase);
         if (index < 0) index = connectionString.IndexOf("pwd=", StringComparison.OrdinalIgnoreCase);
         if (index < 0) return connectionString;
         int size = connectionString.Length - index;
         return connectionString.Substring(0, connectionString.Length - size);
     }
    }
}
