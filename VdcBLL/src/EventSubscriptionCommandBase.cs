/*
 * Shared validation for adding and removing event subscriptions. ValidateAdd runs
 * ValidateNotificationMethod and then ValidateTag, and runs ValidateTag only when the first check
 * passed and a tag is set. ValidateRemove first requires a matching stored subscription and then
 * runs the same two checks. Each check records its failure as a message in
 * ReturnValue.CanDoActionMessages and returns false, so callers only pass the boolean on.
 */
using System;
using System.Collections.Generic;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon;
using System.Text.RegularExpressions;

namespace VdcBLL
{
    abstract class EventSubscriptionCommandBase : CommandBase
    {
        protected EventSubscriptionCommandBase(EventSubscriptionParametesBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Only element 0 of the list is examined, so callers must pass a non-empty list or the
        /// indexer throws. EMAIL is the only accepted type; any other method type fails with the
        /// wrong-method message.
        /// </summary>
        protected bool ValidateNotificationMethod(IList<event_notification_methods> event_notification_methods, event_subscriber event_subscriber, DbUser user)
        {
            bool returnValue = true;

            EventNotificationMethods method = event_notification_methods[0].method_type;
            switch (method)
            {
                //EMAIL
                case EventNotificationMethods.EMAIL:
                    {
                        // An explicit method_address wins; otherwise the user's stored email is
                        // used. A subscriber with neither fails.
                        string emailAddress = string.IsNullOrEmpty(event_subscriber.method_address) ? user.email : event_subscriber.method_address;
                        if (String.IsNullOrEmpty(emailAddress) || !ValidatMailAddress(emailAddress))
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.UC_EVENT_SUBSCRIBTION_EMAIL_ERROR.ToString());
                            returnValue = false;
                        }
                        break;
                    }
                default:
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.UC_WRONG_NOTIFICATION_METHOD.ToString());
                        returnValue = false;
                        break;
                    }
            }
            return returnValue;
        }


        protected bool ValidateAdd(List<event_notification_methods> event_notification_methods, event_subscriber event_subscriber, DbUser user)
        {
            string tag = event_subscriber.tag_name;
            bool returnValue = ValidateNotificationMethod(event_notification_methods, event_subscriber, user);
            // A null or empty tag skips the tag lookup and counts as valid.
            if (returnValue && !(String.IsNullOrEmpty(tag)))
            {
                returnValue = ValidateTag(tag);
            }
            return returnValue;
        }

        protected bool ValidateRemove(List<event_notification_methods> event_notification_methods, event_subscriber event_subscriber, DbUser user)
        {
            // Starts false, so the two not-found branches return false without setting it again.
            bool returnValue = false;
            List<event_subscriber> subscriptions = DbFacade.Instance.Getevent_subscribersBySubscriberId(event_subscriber.subscriber_id);
            // An empty list and a list without a match both report UC_SUBSCRIPTION_NOT_EXIST.
            if (subscriptions.Count == 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.UC_SUBSCRIPTION_NOT_EXIST.ToString());
            }
            else if (!(ValidateSubscription(subscriptions, event_subscriber)))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.UC_SUBSCRIPTION_NOT_EXIST.ToString());
            }
            else
            {
                string tag = event_subscriber.tag_name;
                returnValue = ValidateNotificationMethod(event_notification_methods, event_subscriber, user);
                if (returnValue && !(String.IsNullOrEmpty(tag)))
                {
                    returnValue = ValidateTag(tag);
                }
            }
            return returnValue;
        }


        protected bool ValidateTag(string tagName)
        {
            bool returnValue = true;
            // The tag is looked up by exact name, and a missing tag is reported with the
            // tag-path-format message.
            tags tag = DbFacade.Instance.GetTagByTagName(tagName);
            if (tag == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.UC_WRONG_TAG_PATH_FORMAT.ToString());
                returnValue = false;
            }
            return returnValue;
        }

        protected static bool ValidatMailAddress(string inputEmail)
        {
            Regex emailPattern = new Regex(@"^[\w-]+(?:\.[\w-]+)*@(?:[\w-]+\.)+[a-zA-Z]{2,7}$");
            return emailPattern.IsMatch(inputEmail);
        }


        /// <summary>
        /// Uses the same three-key match as the add command's duplicate check; the tag is not
        /// compared.
        /// </summary>
        private static bool ValidateSubscription(IEnumerable<event_subscriber> subscriptions, event_subscriber current)
        {
            bool isSubscribed = false;
            foreach (event_subscriber es in subscriptions)
            {
                if ((es.subscriber_id == current.subscriber_id) && (es.event_up_name == current.event_up_name) && (es.method_id == current.method_id))
                {
                    isSubscribed = true;
                    break;
                }
            }
            return isSubscribed;
        }
    }
}
