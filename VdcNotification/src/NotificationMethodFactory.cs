/*
 * Routes each notification to the sender built for its notification method record. Create must run
 * first to build the lookup map, and each later Create call replaces it. Notify then delegates to
 * the mapped sender, or returns false with an empty reason when none is mapped.
 */
using System;
using System.Collections.Generic;
using VdcCommon;
using VdcDAL;
using VdcUtils;

namespace VdcNotification
{
    public static class NotificationMethodFactory
    {
        /// <summary>
        /// This stays null until Create runs, so calling Notify before Create throws.
        /// </summary>
        static Dictionary<event_notification_methods, INotificationMethod> _methodsMap = null;

        public static void Create(List<event_notification_methods> list)
        {
            _methodsMap = new Dictionary<event_notification_methods, INotificationMethod>();
            foreach (event_notification_methods method in list)
            {
                EventNotificationMethods method_type = (EventNotificationMethods)method.method_type;
                // Only EMAIL records get a sender, and records of any other method type are
                // skipped.
                switch (method_type)
                {
                    case EventNotificationMethods.EMAIL:
                        {
                            // Add throws if an equal record is already present, so each EMAIL
                            // record must appear once in the list.
                            _methodsMap.Add(method, new EmailNotificationMethod());
                            break;
                        }
                }
            }
        }

        static public bool Notify(string subject,
                            string body,
                            event_subscriber event_subscriber,
                            DbUser user,
                            out string reason,
                            event_notification_methods notificationMethod)
        {
            bool res = false;
            reason = String.Empty;
            // An unmapped record returns false with an empty reason.
            if (_methodsMap.ContainsKey(notificationMethod))
            {
                res = _methodsMap[notificationMethod].Notify(subject, body, event_subscriber, user, out reason);
            }
            return res;
        }
    }
}
