/*
 * Adds one event subscription for each pipeline record. The subscriber comes either from a piped
 * user object or from an id and domain, and is looked up in the database. The chosen notification
 * method is then turned into its numeric id by a query, and the AddEventSubscription action runs
 * with an event_subscriber built from these values. On success a notification service status check
 * runs and the subscription is written out as a CLIEventSubscriber.
 */
using System;
using System.Management.Automation;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using CalvaRix.Extentions.Validation.General;
using System.Collections.Generic;


namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Add, "EventSubscription", DefaultParameterSetName = "details")]
    public class PSCmdlet_Add_Event_Subscription : PSEventNotificationCmdlet
    {
        /// <summary>
        /// Backing enum for NotificationMethod; it keeps the enum's default value when the
        /// parameter is omitted, and the method query uses that value.
        /// </summary>
        private VdcCommon.EventNotificationMethods _notificationMethod;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public Guid SubscriberId { get; set; }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public new VdcUser SubscriberObject { get; set; }

        /// <summary>
        /// ValidateSet makes PowerShell reject, at binding, any EventName outside this fixed list
        /// before QProcessRecord runs.
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateSet("VDC_STOP", "VDS_FAILURE", "VDS_MAINTENANCE", "VDS_MAINTENANCE_FAILED", "VDS_ACTIVATE_FAILED", "VDS_RECOVER_FAILED", "VDS_SLOW_STORAGE_RESPONSE_TIME", "VDS_APPROVE_FAILED", "VDS_INSTALL_FAILED", "VM_FAILURE", "VM_MIGRATION_START", "VM_MIGRATION_FAILED", "VM_MIGRATION_FAILED_FROM_TO", "VM_NOT_RESPONDING", "IRS_FAILURE", "IRS_DISK_SPACE_LOW", "IRS_DISK_SPACE_LOW_ERROR")]
        public string EventName { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string Domain { get; set; }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateEnumMemeber(typeof(VdcCommon.EventNotificationMethods), "NotificationMethod", "")]
        public string NotificationMethod
        {
            get
            {
                return _notificationMethod.ToString();
            }
            set
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
                // is not a member.
                _notificationMethod = (VdcCommon.EventNotificationMethods)Enum.Parse(typeof(VdcCommon.EventNotificationMethods), value);
            }
        }

        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public string SubscriberAddress { get; set; }

        protected override string getErrorType()
        {
            return "UnableToAddEventSubscription";
        }


        protected override void QProcessRecord()
        {
            
            switch (base.ParameterSetName)
            {
                case "object":
                    SubscriberId = SubscriberObject.UserId;
                    break;
                case "details":
                    // In the details set a VdcUser is built from the id and Domain, so both sets
                    // end with SubscriberId and SubscriberObject populated.
                    SubscriberObject = new VdcUser(SubscriberId, string.Empty, Domain);
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // In the "object" set SubscriberId is taken from the piped user object.
            VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetDbUserByUserId, new VdcCommon.VdcQueries.GetDbUserByUserIdParameters(SubscriberId));
            // A null result or null ReturnValue means the id is not in the database, and then
            // Domain must be given, because the add action receives Domain with the item.
            if ((queryRetVal == null) || (queryRetVal.ReturnValue == null))
            {
                if (string.IsNullOrEmpty(Domain))
                {
                    ThrowErrorInvalidArgument("User does not exists in DB, you should fill the Domain parameter", Domain);
                }
            }

            // Only the first returned row's method_id is used; if the query yields no rows,
            // nothing is added or written.
            queryRetVal = Frontend.RunQuery(VdcQueryType.GetEventNotificationMethodByType, new VdcCommon.VdcQueries.GetEventNotificationMethodByTypeParameters(_notificationMethod));
            if (queryRetVal != null && queryRetVal.ReturnValue != null)
            {
                List<event_notification_methods> method = (List<event_notification_methods>)queryRetVal.ReturnValue;
                if (method.Count > 0)
                {
                    int methodId = method[0].method_id;
                    // SubscriberAddress stays null when the parameter is omitted.
                    event_subscriber item = new event_subscriber(EventName, methodId, SubscriberAddress, SubscriberId, string.Empty);
                    VdcReturnValueBase returnVal = RunAction(VdcActionType.AddEventSubscription, new EventSubscriptionParametesBase(item, Domain));
                    // The service check and the output happen only when the action reports
                    // success.
                    if (returnVal.Succeeded)
                    {
                        IsServiceRunning("TELVATIX Notification Service", "Notifications will be sent only after the service is up");
                        WriteObject(new CLIEventSubscriber(item));
                    }
                }
            }
        }
    }
}
