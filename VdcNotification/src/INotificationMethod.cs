/*
 * Declares the single send operation that every notification channel implements.
 */
using VdcDAL;

namespace VdcNotification
{
    internal interface INotificationMethod
    {
        bool Notify(string subject, 
                    string body, 
                    event_subscriber event_subscriber, 
                    DbUser user, 
                    out string reason);
    }
}
