/*
 * Sets a ticket on a VM, which is chosen either by Guid or by a CLIVm object, and keeps it valid
 * for ValidTime (default 120). If no ticket is given, a one-time password is generated. The
 * SetVmTicket action then runs, and on success the VM id, ticket and valid time are written out as
 * a CLIVmTicket.
 */
namespace CalvaRix
{
    [System.Management.Automation.Cmdlet(System.Management.Automation.VerbsCommon.Set, "VmTicket", DefaultParameterSetName = "details") ]
    public class PSCmdlet_Set_VmTicket : PSCmdlet
    {
        [System.Management.Automation.Parameter(Position = 0, ParameterSetName = "details", 
            Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [System.Management.Automation.ValidateNotNullOrEmpty()]
        public System.Guid VmId { get; set; }

        [System.Management.Automation.Parameter(Position = 0, ParameterSetName = "object",
            Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [System.Management.Automation.ValidateNotNullOrEmpty()]
        public CLIVm VmObject { get; set; }

        /// <summary>
        /// This default is used when ValidTime is not supplied; the same value goes to the action
        /// and to the CLIVmTicket that is written.
        /// </summary>
        private int _ValidTime = 120;
        [System.Management.Automation.Parameter(Position = 1, Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int ValidTime
        {
            get { return _ValidTime; }
            set { _ValidTime = value; }
        }

        [System.Management.Automation.Parameter(Position = 2, Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [System.Management.Automation.ValidateNotNullOrEmpty()]
        [System.Management.Automation.ValidateLength(0, 12)]
        public string Ticket { get; set; }

        protected override string getErrorType()
        {
            return "UnableToSetVmTicket";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    break;
                case "object":
                    // The object set carries the id as text, so it is parsed into VmId here; text
                    // that cannot be parsed makes new Guid throw.
                    VmId = new System.Guid(VmObject.VmId);
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            SetTicket();
        }

        private void SetTicket()
        {
            if (string.IsNullOrEmpty(Ticket))
            {
                SetLocalTicket(VdcUtils.Ticketing.GenerateOTP());
            }
            else
            {
                SetLocalTicket(Ticket);
            }
        }

        /// <summary>
        /// The parameter shadows the Ticket property, so the CLIVmTicket written out carries the
        /// value actually sent, including a generated one. Nothing is written if the action returns
        /// null or fails.
        /// </summary>
        private void SetLocalTicket(string Ticket)
        {
            VdcCommon.VdcAction.VdcReturnValueBase action_retval = VdcFrontend.Frontend.RunAction(
                VdcCommon.VdcAction.VdcActionType.SetVmTicket,
                new VdcCommon.VdcAction.SetVmTicketParameters(VmId, Ticket, ValidTime));
            if (action_retval != null &&
                action_retval.Succeeded)
            {
                WriteObject(new CLIVmTicket(VmId, Ticket, ValidTime, null));
            }
        }
    }
}
