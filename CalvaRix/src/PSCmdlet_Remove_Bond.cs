/*
 * Cmdlet that removes a bond from a host by the bond's name. QProcessRecord accepts only the
 * object set and calls RemoveBond. RemoveBond sends one RemoveBond action with the host id and the
 * Name of the given adapter object, and reports a null or failed result as a non-terminating
 * error. Otherwise it writes the input host to the pipeline.
 */
using System;
using System.Collections.Generic;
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
    [Cmdlet(VerbsCommon.Remove, "Bond", DefaultParameterSetName = "object")]
    public class PSCmdlet_Remove_Bond : PSHostCmdlet
    {
        private CLIHostNetworkAdapter _bondObject;

        private CLIHost hostObject;


        [Parameter(ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public CLIHost HostObject { get { return hostObject; } set { hostObject = value; } }

        /// <summary>
        /// Only its Name is read, so the bond is identified by name alone.
        /// </summary>
        [Parameter(Mandatory = true)]
        public CLIHostNetworkAdapter BondObject { get { return _bondObject; } set { _bondObject = value; } }

        protected override string getErrorType()
        {
            return "UnableToCreateHost";
        }

        protected override void QProcessRecord()
        {

            // Any set other than object goes to the invalid-parameter-set error.
            switch (ParameterSetName)
            {
                case "object":
                    {
                        RemoveBond();
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        break;
                    }
            }
        }

        private void RemoveBond()
        {
            RemoveBondParameters removeBondParameters = new RemoveBondParameters(hostObject.HostId, _bondObject.Name);

            VdcReturnValueBase vdcReturnValueBase = RunAction(VdcActionType.RemoveBond, removeBondParameters);

            // A null result gets a fixed message, and the method returns without writing the host.
            if (vdcReturnValueBase == null)
            {
                WriteError(new ErrorRecord(new Exception(string.Format("Major error while runnit AddBond")), "", ErrorCategory.SyntaxError, null));
                return;
            }

            // The backend's failure messages are joined one per line into a single error, and the
            // host is not written.
            if (!vdcReturnValueBase.Succeeded)
            {
                WriteError(new ErrorRecord(new Exception(string.Join(Environment.NewLine, vdcReturnValueBase.ExecuteFailedMessages.ToArray())), "", ErrorCategory.SyntaxError, null));
                return;
            }

            WriteObject(hostObject);
        }
    }
}
