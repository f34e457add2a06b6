/*
 * Validates and stores a new event subscription for one subscriber. CanDoAction runs its checks in
 * a fixed order, and the first failure ends the validation. It first rejects a subscription the
 * subscriber already holds, then requires a known notification method and a known event name. It
 * then requires a user, creating one through UserCommandBase.initUser when the database has none,
 * and finally leaves the address and tag checks to the base class ValidateAdd. Each failure adds
 * one message to ReturnValue.CanDoActionMessages and returns false. ExecuteCommand writes the
 * subscriber record, storing a null tag as an empty string.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.Users;

namespace VdcBLL
{
    class AddEventSubscriptionCommand : EventSubscriptionCommandBase
    {
        internal AddEventSubscriptionCommand(EventSubscriptionParametesBase parameters)
            : base(parameters)
        {
        }
        /// <summary>
        /// The as cast yields null when Parameters is of another type, so every property read below
        /// would then throw.
        /// </summary>
        protected EventSubscriptionParametesBase EventSubscriptionParametesBaseValue
        {
            get { return Parameters as EventSubscriptionParametesBase; }
        }

        protected override bool CanDoAction()
        {
            bool returnValue;
            // Subscriber id, event name and method id together identify a subscription, and the
            // duplicate check compares exactly these three values.
            Guid subscriberId = EventSubscriptionParametesBaseValue.EventSubscriber.subscriber_id;
            string eventName = EventSubscriptionParametesBaseValue.EventSubscriber.event_up_name;
            int methodId = EventSubscriptionParametesBaseValue.EventSubscriber.method_id;

            // Loads all of this subscriber's rows so the duplicate check can run in memory.
            List<event_subscriber> subscriptions = DbFacade.Instance.Getevent_subscribersBySubscriberId(subscriberId);

            if (IsAlreadySubscribed(subscriptions, subscriberId, eventName, methodId))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.UC_SUBSCRIPTION_ALREADY_EXIST.ToString());
                returnValue = false;
            }
            else
            {
                // The method id must match at least one row; ValidateNotificationMethod later
                // reads only the first row.
                List<event_notification_methods> event_notification_methods = DbFacade.Instance.GetEventNotificationMethodsById(methodId);
                if (event_notification_methods.Count > 0)
                {
                    // An empty list means the event name is unknown.
                    List<event_map> event_map = DbFacade.Instance.GetEventMapByName(eventName);
                    if (event_map.Count > 0)
                    {
                        // The domain is used only if the user has to be created below.
                        string userDomain = EventSubscriptionParametesBaseValue.Domain;
                        DbUser user = DbFacade.Instance.GetUserByUserId(subscriberId);
                        if (user == null)
                        {
                            //if user doesn't exist in db then fetch user from AD, create new user and insert into db
                            user = UserCommandBase.initUser(new VdcUser(subscriberId, string.Empty, userDomain), Parameters.SessionId);
                            if (user == null)
                            {
                                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_NAME_NOT_FOUND.ToString());
                                returnValue = false;
                            }
                            else
                            {
                                // The newly created user is passed along so an empty
                                // method_address can fall back to its email.
                                returnValue = ValidateAdd(event_notification_methods, EventSubscriptionParametesBaseValue.EventSubscriber, user);
                            }
                        }
                        else
                        {
                            returnValue = ValidateAdd(event_notification_methods, EventSubscriptionParametesBaseValue.EventSubscriber, user);
                        }
                    }
                    else
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.UC_WRONG_EVENT_TYPE.ToString());
                        returnValue = false;
                    }
                }
                else
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.UC_WRONG_NOTIFICATION_METHOD.ToString());
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Scans the list and stops at the first match on all three keys; an empty list gives
        /// false. The tag is not compared, so the same event and method with a different tag still
        /// counts as already subscribed.
        /// </summary>
        private static bool IsAlreadySubscribed(IEnumerable<event_subscriber> subscriptions, Guid subscriberId, string eventName, int methodId)
        {
            bool ret = false;
            foreach (event_subscriber es in subscriptions)
            {
                if ((es.subscriber_id == subscriberId) && (es.event_up_name == eventName) && (es.method_id == methodId))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        protected override void ExecuteCommand()
        {

            // ValidateAdd treats null and empty tags alike, so the stored value is normalised to
            // empty.
            if (EventSubscriptionParametesBaseValue.EventSubscriber.tag_name == null)
            {
                EventSubscriptionParametesBaseValue.EventSubscriber.tag_name = string.Empty;
            }
            DbFacade.Instance.AddEventSubscriber(EventSubscriptionParametesBaseValue.EventSubscriber);
            // This line is reached only if the insert returns without throwing.
            Succeeded = true;

        }
    }
}
