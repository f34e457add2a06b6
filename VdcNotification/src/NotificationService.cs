using System;
using System.Collections.Generic;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcNotification
{
    /// <summary>
    /// The sending pass of the notification service: every audit log entry a subscriber is due
    /// (the rows of event_audit_log_subscriber) is sent by the subscription's method and recorded in
    /// the notification history, sent or not, so that it is not due again.
    /// </summary>
    public class NotificationService
    {
        public void ProcessEvents()
        {
            List<event_notification_methods> methods = DbFacade.Instance.GetAllFromevent_notification_methods();
            NotificationMethodFactory.Create(methods);
            foreach (event_audit_log_subscriber due in DbFacade.Instance.GetAllFromevent_audit_log_subscriber())
            {
                event_notification_methods method = methods.Find(m => m.method_id == due.method_id);
                event_subscriber subscriber = new event_subscriber(due.event_up_name, due.method_id, due.method_address, due.subscriber_id, due.tag_name);
                string reason;
                bool sent = NotificationMethodFactory.Notify(due.event_up_name, due.message, subscriber, DbFacade.Instance.GetUserByUserId(due.subscriber_id), out reason, method);

                event_notification_hist hist = new event_notification_hist();
                hist.audit_log_id = due.audit_log_id;
                hist.event_name = due.event_up_name;
                hist.method_type = method.method_type.ToString();
                hist.reason = reason;
                hist.sent_at = DateTime.Now;
                hist.status = sent;
                hist.subscriber_id = due.subscriber_id;
                DbFacade.Instance.AddEventNotificationHistory(hist);
            }
        }
    }
}
