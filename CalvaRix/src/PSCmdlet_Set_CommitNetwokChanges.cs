/*
 * Cmdlet Commit-ConfigurationChanges that sends one CommitNetworkChanges action for a host given
 * as an object. It writes a single boolean: the action's Succeeded flag, or false when no result
 * comes back.
 */
using System.Management.Automation;
using System.Diagnostics.Contracts;
using VdcBll = VdcFrontend.Frontend;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon;
using Microsoft.PowerShell.Commands;

namespace CalvaRix
{
    [Cmdlet("Commit", "ConfigurationChanges", DefaultParameterSetName = "object")]
    public class PSCmdlet_Set_CommitNetwokChanges : PSHostCmdlet
    {
        private CLIHost _hostObject;

        [Parameter(ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public CLIHost HostObject { get { return _hostObject; } set { _hostObject = value; } }

        protected override string getErrorType()
        {
            return "UnableToAddBond";
        }

        protected override void QProcessRecord()
        {
            // Only the object set is valid; any other set goes to the invalid-parameter-set error
            // before the action.
            switch (ParameterSetName)
            {
                case "object":
                    break;
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        break;
                    }
            }

            // Only the host id goes into the request.
            VdcReturnValueBase vdcReturnValue = RunAction(VdcActionType.CommitNetworkChanges, new VdsActionParameters(_hostObject.HostId));

            // A null result is reported as false rather than as an error record, so a record that
            // gets here produces one boolean.
            if (vdcReturnValue != null) WriteObject(vdcReturnValue.Succeeded);
            else WriteObject(false);
        }

    }
}
