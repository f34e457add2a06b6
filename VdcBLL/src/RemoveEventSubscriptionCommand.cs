/*
 * Validates and deletes an event subscription. CanDoAction checks that the notification method id
 * resolves, that the event name is known and that the subscriber exists as a user. It then hands
 * off to ValidateRemove, which requires a matching stored subscription and reruns the address and
 * tag checks. Unlike the add command, a missing user is reported with USER_ID_IS_NOT_EXISTS and
 * not created. ExecuteCommand passes the subscriber record to RemoveEventSubscriber.
 */
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    class RemoveEventSubscriptionCommand : EventSubscriptionCommandBase
    {

        internal RemoveEventSubscriptionCommand(EventSubscriptionParametesBase parameters)
            : base(parameters)
        {
        }
        /// <summary>
        /// The as cast yields null for another parameter type, and the reads below would then
        /// throw.
        /// </summary>
        protected EventSubscriptionParametesBase EventSubscriptionParametesBaseValue
        {
            get { return Parameters as EventSubscriptionParametesBase; }
        }

        protected override bool CanDoAction()
        {
            bool returnValue;
            // The method is checked before the event name, so a request with both wrong reports
            // only the method error.
            List<event_notification_methods> event_notification_methods = DbFacade.Instance.GetEventNotificationMethodsById(EventSubscriptionParametesBaseValue.EventSubscriber.method_id);
            if (event_notification_methods.Count > 0)
            {
                List<event_map> event_map = DbFacade.Instance.GetEventMapByName(EventSubscriptionParametesBaseValue.EventSubscriber.event_up_name);
                if (event_map.Count > 0)
                {
                    DbUser user = DbFacade.Instance.GetUserByUserId(EventSubscriptionParametesBaseValue.EventSubscriber.subscriber_id);
                    if (user == null)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_ID_IS_NOT_EXISTS.ToString());
                        returnValue = false;
                    }
                    else
                    {
                        // Removal still needs a usable email address, explicit or the user's own,
                        // and an existing tag when one is set, because ValidateRemove repeats the
                        // add-time checks.
                        returnValue = ValidateRemove(event_notification_methods, EventSubscriptionParametesBaseValue.EventSubscriber, user);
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

            return returnValue;
        }

        protected override void ExecuteCommand()
        {
            DbFacade.Instance.RemoveEventSubscriber(EventSubscriptionParametesBaseValue.EventSubscriber);
            // This line is reached only if the delete returns without throwing.
            Succeeded = true;
        }
    }
}
