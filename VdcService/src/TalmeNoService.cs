/*
 * Windows service that opens two WCF hosts on start, one for Backend and one for
 * ResourceManagerProxy, writes a start audit entry, and then tries up to three times to initialize
 * the Backend singleton. On stop it closes both hosts and writes a stop audit entry. The two
 * ServiceHost fields are the state shared between OnStart and OnStop. If copying config or opening
 * a host fails, the error is logged and rethrown, so the start fails.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceProcess;
using System.ComponentModel;
using System.Configuration.Install;
using System.Threading;

using VdcBLL;
using VdsBroker;
using VdcDAL;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUpgrade;
using VdcUtils;

namespace VdcService
{
    public class TalmeNoService : ServiceBase
    {

        //hosts :
        //1) frontend
        //2) broker
        #region Ctor & Dispose
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "VdcService";
        }

        public TalmeNoService()
        {

            InitializeComponent();
        }
        #endregion Ctor & Dispose

        /// <summary>
        /// These stay null until OnStart opens them, and OnStop closes them.
        /// </summary>
        ServiceHost selfHost = null;
        ServiceHost brokerHost = null;
        protected override void OnStart(string[] args)
        {
            QLogger.Instance.Info("TELVATIX Service starting");
            try
            {
                VdcUpgrade.VersionUpdater.CopyConfigIfMissing();

                selfHost = new ServiceHost(typeof(Backend));
                selfHost.Open();

                brokerHost = new ServiceHost(typeof(ResourceManagerProxy));
                brokerHost.Open();

                AuditLogDirector.log(null, AuditLogType.VDC_START);

            }
            catch (Exception exception)
            {
                QLogger.Instance.Error("Failed start Vdc Service", exception);
                throw;
            }
            // try to created backend instance 3 times , with 10 seconds of delay each iteration, if all attempts failed - fail to start.
            for (int i = 0; i < 3; i++)
            {
                // Each failed attempt is logged with its 1-based number and then followed by a
                // 10-second pause, and the first success logs and returns. Three failures
                // therefore take about 30 seconds, since the pause also runs after the last one,
                // before the exception below ends the start.
                try
                {
                    Backend.Instance.Initialize();

                    QLogger.Instance.Info("TELVATIX Service started");

                    return;
                }
                catch (Exception exception)
                {
                    QLogger.Instance.Error(String.Format("Failed to create Backend, attempt: {0}", i + 1), exception);
                }
                Thread.Sleep(10 * 1000); // 10 seconds
            }
            // Reached only after all three attempts fail; throwing from OnStart makes the service
            // start fail.
            throw new Exception();
        }

        protected override void OnStop()
        {
            try
            {
                // The frontend host closes before the broker host; if either Close throws, the log
                // line and stop audit entry after it are skipped.
                selfHost.Close();
                brokerHost.Close();
                QLogger.Instance.Info("TELVATIX Service stoped");
                AuditLogDirector.log(null, AuditLogType.VDC_STOP);
            }
            catch
            {
                //do nothing since we are stopping
            }
        }
    }
}
