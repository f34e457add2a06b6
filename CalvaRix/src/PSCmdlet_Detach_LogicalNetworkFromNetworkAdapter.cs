/*
 * Cmdlet that detaches a logical network from one adapter of a host. QProcessRecord accepts only
 * the object set and calls DetachNetworkToNetworkAdapter. That method runs one
 * DetachNetworkFromVdsInterface action and turns a missing or failed result into an error record.
 * Otherwise it writes the input host to the pipeline.
 */
using System;
using System.Linq;
using System.Management.Automation;
using System.Diagnostics.Contracts;

using VdcBll = VdcFrontend.Frontend;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon;
using Microsoft.PowerShell.Commands;

namespace CalvaRix
{
    [Cmdlet("Detach", "LogicalNetworkFromNetworkAdapter", DefaultParameterSetName = "object")]
    public class PSCmdlet_Detach_LogicalNetworkFromNetworkAdapter : PSHostCmdlet
    {
        private CLIHostNetworkAdapter _networkAdapter;
        private CLINetwork _network;

        private CLIHost hostObject;


        [Parameter(ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public CLIHost HostObject { get { return hostObject; } set { hostObject = value; } }

        [Parameter(Mandatory = true)]
        public CLINetwork Network { get { return _network; } set { _network = value; } }

        [Parameter(Mandatory = true)]
        public CLIHostNetworkAdapter NetworkAdapter { get { return _networkAdapter; } set { _networkAdapter = value; } }

        protected override string getErrorType()
        {
            return "UnableToCreateHost";
        }

        protected override void QProcessRecord()
        {

            switch (ParameterSetName)
            {
                case "object":
                    {
                        DetachNetworkToNetworkAdapter();
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        break;
                    }
            }
        }

        private void DetachNetworkToNetworkAdapter()
        {
            // The request carries the host id, the network in its data-layer form and the
            // adapter's Interface record.
            VdcReturnValueBase vdcReturnValueBase = RunAction(VdcActionType.DetachNetworkFromVdsInterface, new AttachNetworkToVdsParameters(hostObject.HostId, _network.ToVdcDALNetworkObject(), _networkAdapter.Interface));

            // A null result gets a fixed message, and the method returns without writing the host.
            if (vdcReturnValueBase == null)
            {
                WriteError(new ErrorRecord(new Exception(string.Format("Major error while runnit DetachNetworkToNetworkAdapter")), "", ErrorCategory.SyntaxError, null));
                return;
            }

            // The backend's failure messages are joined with newlines into one exception text, so
            // two messages give a two-line error. WriteError is non-terminating, so later pipeline
            // input is still processed.
            if (!vdcReturnValueBase.Succeeded)
            {
                WriteError(new ErrorRecord(new Exception(string.Join(Environment.NewLine, vdcReturnValueBase.ExecuteFailedMessages.ToArray())), "", ErrorCategory.SyntaxError, null));
                return;
            }

            WriteObject(hostObject);
        }
    }
}
