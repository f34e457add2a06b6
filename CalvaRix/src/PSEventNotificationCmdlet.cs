/*
 * Base for the event notification cmdlets, with helpers that query subscribers and write them out
 * as CLIEventSubscriber objects. Each Write method calls its matching Get method and emits one
 * object per list entry. The Get methods return null when the query gives no list, and first raise
 * an ObjectNotFound error when ThrowErrorOnFailure is true.
 */
using System;
using System.Management.Automation;
using System.Collections.Generic;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using CalvaRix.Extentions.Validation.General;


namespace CalvaRix
{ 
    public  abstract class PSEventNotificationCmdlet : PSCmdlet
    {
        protected List<event_subscriber> GetAllEventSubscribers(bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetAllEventSubscribers, new VdcQueryParametersBase());

            // Unlike GetEventSubscriberById, Succeeded is not checked here; a non-null ReturnValue
            // is enough.
            if (queryRetVal != null && queryRetVal.ReturnValue != null)
            {
                return (List<event_subscriber>)queryRetVal.ReturnValue;

            }

            if (ThrowErrorOnFailure)
            {
                ThrowError("Cannot find any event subscriber.", ErrorCategory.ObjectNotFound);
            }
            return null;
        }

        protected List<event_subscriber> GetEventSubscriberById(Guid SubscriberId, bool ThrowErrorOnFailure)
        {

            // When ValidateUser returns false, no query runs, no error is raised here, and null is
            // returned whatever ThrowErrorOnFailure is.
            if (CalvaRix.Extentions.Validation.General.Validator.ValidateUser(SubscriberId))
            {
                VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetEventSubscribersBySubscriberId, new VdcCommon.VdcQueries.GetEventSubscribersBySubscriberIdParameters(SubscriberId));
            
                if (queryRetVal != null && queryRetVal.Succeeded && queryRetVal.ReturnValue != null)
                {
                    return (List<event_subscriber>)queryRetVal.ReturnValue;

                }

                if (ThrowErrorOnFailure)
                {
                    ThrowError(string.Format("Cannot find event subscriber with id {0}.", SubscriberId), ErrorCategory.ObjectNotFound);
                }
            }
            return null;
        }
                    
        protected void WriteEventSubscriberById(Guid SubscriberId, bool ThrowErrorOnFailure)
        {
            List<event_subscriber> eventSubscriberList = GetEventSubscriberById(SubscriberId,ThrowErrorOnFailure);
            // A null list and an empty list both mean nothing is written.
            if (eventSubscriberList != null)
            {
                foreach (event_subscriber evnentSubscriber in eventSubscriberList)
                {
                    WriteObject(new CLIEventSubscriber(evnentSubscriber));
                }
            }
        }

        protected void WriteAllEventSubscribers(bool ThrowErrorOnFailure)
        {
            List<event_subscriber> eventSubscriberList = GetAllEventSubscribers(ThrowErrorOnFailure);
            if (eventSubscriberList != null)
            {
                foreach (event_subscriber evnentSubscriber in eventSubscriberList)
                {
                    WriteObject(new CLIEventSubscriber(evnentSubscriber));
                }
            }
        }
    }
}
