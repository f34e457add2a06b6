using System;
using System.ServiceProcess;
using System.Timers;
using VdcDAL.DbBroker.Generic;
using VdcUtils;

namespace VdcNotification
{
    /// <summary>
    /// The notification service program (TELVATIXNotificationService.exe, whose config ConfigureVDC and
    /// VdcUpgrade write): a service that sends the due event notifications, with the options read from the
    /// database, once a minute.
    /// </summary>
    public class NotificationServiceHost : ServiceBase
    {
        private readonly Timer _timer = new Timer(60000) { AutoReset = false };

        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new NotificationServiceHost() });
        }

        protected override void OnStart(string[] args)
        {
            Config.ConfigUtils = new DBConfigUtils();
            _timer.Elapsed += (sender, e) => Pass();
            Pass();
        }

        protected override void OnStop()
        {
            _timer.Stop();
        }

        private void Pass()
        {
            try
            {
                new NotificationService().ProcessEvents();
            }
            catch (Exception ex)
            {
                QLogger.Instance.ErrorFormat("Notification pass failed: {0}", ex.Message);
            }
            _timer.Start();
        }
    }
}
