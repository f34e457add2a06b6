/*
 * Removes one event subscription for each pipeline record. The subscriber id comes from a piped
 * user or from the SubscriberId parameter and is checked with Validator.ValidateUser. The
 * notification method is then resolved to its database id. An event_subscriber is built from the
 * event name, method id and subscriber id and passed to the RemoveEventSubscription action, and
 * nothing is written when a query yields no result.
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
    [Cmdlet(VerbsCommon.Remove, "EventSubscription", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Event_Subscription : PSEventNotificationCmdlet
    {
        /// <summary>
        /// Keeps the enum default when NotificationMethod is omitted, and the method query receives
        /// that default.
        /// </summary>
        private VdcCommon.EventNotificationMethods _notificationMethod;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline=true, ValueFromPipelineByPropertyName = true)]
        public Guid SubscriberId { get; set; }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public new VdcUser SubscriberObject { get; set; }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateSet("VDC_STOP", "VDS_FAILURE", "VDS_MAINTENANCE", "VDS_MAINTENANCE_FAILED", "VDS_ACTIVATE_FAILED", "VDS_RECOVER_FAILED", "VDS_SLOW_STORAGE_RESPONSE_TIME", "VDS_APPROVE_FAILED", "VDS_INSTALL_FAILED", "VM_FAILURE", "VM_MIGRATION_START", "VM_MIGRATION_FAILED", "VM_MIGRATION_FAILED_FROM_TO", "VM_NOT_RESPONDING", "IRS_FAILURE", "IRS_DISK_SPACE_LOW", "IRS_DISK_SPACE_LOW_ERROR")]
        public AuditLogType EventName { get; set; }

        [Parameter( Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateEnumMemeber(typeof(VdcCommon.EventNotificationMethods), "NotificationMethod", "")]
        public string NotificationMethod
        {
            get
            {
                return _notificationMethod.ToString();
            }
            set
            {
                _notificationMethod = (VdcCommon.EventNotificationMethods)Enum.Parse(typeof(VdcCommon.EventNotificationMethods), value);
            }
        }

        protected override string getErrorType()
        {
            return "UnableToRemoveEventSubscription";
        }


        protected override void QProcessRecord()
        {

            switch (base.ParameterSetName)
            {
                case "object":
                    SubscriberId = SubscriberObject.UserId;
                    break;
                case "details":
                    // This cmdlet has no Domain parameter, so the user built in the details set
                    // has empty second and third fields.
                    SubscriberObject = new VdcUser(SubscriberId, string.Empty, string.Empty);
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // Every later step runs only when ValidateUser returns true for the id.
            if (CalvaRix.Extentions.Validation.General.Validator.ValidateUser(SubscriberId))
            {
                VdcQueryReturnValue queryRetVal = Frontend.RunQuery(VdcQueryType.GetEventNotificationMethodByType, new VdcCommon.VdcQueries.GetEventNotificationMethodByTypeParameters(_notificationMethod));
                if (queryRetVal != null && queryRetVal.ReturnValue != null)
                {
                    List<event_notification_methods> method = (List<event_notification_methods>)queryRetVal.ReturnValue;
                    if (method.Count > 0)
                    {
                        // Only the first returned method row is used.
                        int methodId = method[0].method_id;
                        // GetName turns the enum back into its member name, for the string first
                        // argument of event_subscriber; it returns null for a value with no named
                        // member.
                        string subject = System.Enum.GetName(typeof(AuditLogType), EventName);
                        // This four-argument constructor takes no address, unlike the five
                        // arguments used when adding.
                        event_subscriber item = new event_subscriber(subject, methodId, SubscriberId, string.Empty);
                        // The item is written only when the removal succeeds.
                        VdcReturnValueBase returnVal = RunAction(VdcActionType.RemoveEventSubscription, new EventSubscriptionParametesBase(item, string.Empty));
                        if (returnVal != null && returnVal.Succeeded)
                        {
                            WriteObject(new CLIEventSubscriber(item));
                        }
                    }
                }
            }
        }
    }
}
