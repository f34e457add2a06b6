/*
 * Cmdlet that asks the backend for the power-management status of a host. The host is either an
 * existing one given by id, or one not yet added, described by data center, address, agent type
 * and credentials. The bound parameter set decides which query runs. For a new host, the agent
 * type is first checked against the data center's compatibility version, and the fencing options
 * are built from Agent, Port, Slot and Secure. A successful status is written as its string form;
 * an unsuccessful one becomes an invalid-operation error carrying the backend's message.
 */
using System;
using System.Management.Automation;
using System.Diagnostics.Contracts;

using VdcBll = VdcFrontend.Frontend;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using UI.Common;
using VdcCommon;
using Microsoft.PowerShell.Commands;
using CalvaRix.Extentions.Validation;

namespace CalvaRix
{ 
    [Cmdlet(VerbsCommon.Get, "PowerManagementStatus", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_PowerManagement_Status : PSHostCmdlet
    {
        [Parameter(ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public int HostId { get; set; }

        [Parameter(ParameterSetName = "newHost", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public Guid DataCenterId { get; set; }

        [Parameter(ParameterSetName = "newHost", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 1)]
        public string IP { get; set; }

        private string _agent;
        [Parameter(ParameterSetName = "newHost", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 2)]
        [ValidateNotNullOrEmpty()]
        public string Agent { get { return _agent; } set { _agent = value; } }

        [Parameter(ParameterSetName = "newHost", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 3)]
        [ValidateNotNullOrEmpty()]
        public string User { get; set; }

        [Parameter(ParameterSetName = "newHost", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 4)]
        public string Password { get; set; }

        [Parameter(ParameterSetName = "newHost", Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 5)]
        public int? Port { get; set; }

        /// <summary>
        /// ValidateRange rejects slots outside 0 to 65535 at binding. Slot belongs to no named set,
        /// so it binds in both, but only the new-host path reads it.
        /// </summary>
        [ValidateRange(0,65535)]
        [Parameter(ValueFromPipelineByPropertyName = true)]
        public int? Slot { get; set; }

        /// <summary>
        /// Like Slot, this belongs to both sets but is read only when building options for a new
        /// host.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true)]
        public SwitchParameter Secure { get; set; }

        protected override string getErrorType()
        {
            return "UnableToTestFenceStatus";
        }

        protected override void QProcessRecord()
        {
            // Records which set was bound so the query choice below can use it.
            bool newHost = false;
            switch (ParameterSetName)
            {
                case "details":
                    {
                        break;
                    }
                case "newHost":
                    {
                        newHost = true;
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        return;
                    }
            }

            VdcQueryReturnValue vdcQueryReturnValue = null;
            // The data center is looked up by DataCenterId, and its compatibility version is
            // passed to ValidateVdsFenceType along with the agent type.
            if (newHost && ValidateVdsFenceType(Agent, PSStorage.GetCliDataCenterById(DataCenterId, true).CompatibilityVersion.ToVersion(),true))
            {
                // For a new host, the query receives the data center id, IP, built options, agent,
                // user and password; its first argument is null.
                vdcQueryReturnValue= VdcBll.RunQuery(VdcQueryType.GetNewVdsFenceStatus, new GetNewVdsFenceStatusParameters(null, DataCenterId, IP, GetVdsFencingOptions(),Agent,User,Password));
            } 
            else if (ValidateHostFencingParams(HostId))
            {
                // For an existing host, only the host id is sent.
                vdcQueryReturnValue = VdcBll.RunQuery(VdcQueryType.GetVdsFenceStatus, new VdsIdParametersBase(HostId));
            }

            // If there is no result or no return value, nothing is written.
            if (vdcQueryReturnValue != null && vdcQueryReturnValue.ReturnValue != null)
            {
                VdcCommon.VDSCommands.FenceStatusReturnValue asd = (VdcCommon.VDSCommands.FenceStatusReturnValue)vdcQueryReturnValue.ReturnValue;
                // IsSucceeded decides between writing the status as text and raising an error with
                // the backend's Message.
                if (asd.IsSucceeded)
                    WriteObject(asd.ToString() );
                else
                    ThrowErrorInvalidOperation(asd.Message, null);
            }
        }

        /// <summary>
        /// Builds the option set sent for a new host. It starts from the object
        /// FencingOptionsWrapper returns for the agent and adds port, slot and secure only when
        /// they were given. For example, Port 623 with -Secure adds port=623 and secure=true, with
        /// no slot entry.
        /// </summary>
        private VdcCommon.VDSCommands.VdsFencingOptions GetVdsFencingOptions()
        {
            // In the newHost set, ValidateNotNullOrEmpty already rejects an empty Agent before
            // this method runs.
            if (string.IsNullOrEmpty(Agent))
                ThrowError("Agent type has to be specified first!",ErrorCategory.InvalidOperation);

            VdcCommon.VDSCommands.VdsFencingOptions vdsFencingOption = FencingOptionsWrapper.GetFencingOptionsObject(Agent, string.Empty);
             if (Port != null)
            {
                // ToString on a nullable int that has a value gives its digits, so 623 becomes
                // "623".
                vdsFencingOption.Add("port", Port.ToString());
            }

            if (Slot != null)
            {
                vdsFencingOption.Add("slot", Slot.ToString());
            }

            if (Secure.IsPresent)
            {
                vdsFencingOption.Add("secure", "true");
            }

            return vdsFencingOption;
        }
        
    }
}
