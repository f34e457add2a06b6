/*
 * Writes event subscribers as CLIEventSubscriber objects, either those of one subscriber when
 * SubscriberId is given or all of them otherwise, using the base helpers with errors enabled.
 */
using System;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "EventSubscriber", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_Event_Subscriber : PSEventNotificationCmdlet
    {

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public Guid? SubscriberId { get; set; }

        protected override string getErrorType()
        {
            return "UnableToGetEventSubscriber";
        }


        protected override void QProcessRecord()
        {
         
            // The nullable Guid lets an omitted id select the list-all path; ValidateNotNull
            // rejects only an explicit null.
            if (SubscriberId != null)
            {
                WriteEventSubscriberById(SubscriberId.Value, true);
            }
            else
            {
                WriteAllEventSubscribers(true);
            }
        }
    }
}
