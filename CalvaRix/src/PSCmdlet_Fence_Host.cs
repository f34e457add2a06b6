/*
 * Cmdlet that fences a host, either by marking it as manually fenced or by starting, stopping or
 * restarting it through power management. The host is named by id or by host object. The object
 * form copies its id into HostId first, so both sets share one flow. Once the id passes
 * validation, the Manual switch takes the manual path, which first looks up the host to get its
 * storage pool. Otherwise the Action text picks the fence action. Each completed path writes a
 * single boolean.
 */
using System;
using System.Management.Automation;
using System.Diagnostics.Contracts;

using VdcBll = VdcFrontend.Frontend;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon;
using Microsoft.PowerShell.Commands;
using CalvaRix.Extentions.Validation;

namespace CalvaRix
{ 
    [Cmdlet("Fence", "Host", DefaultParameterSetName = "details")]
    public class PSCmdlet_Fence_Host : PSHostCmdlet
    {
        /// <summary>
        /// Starts empty, so without -Action the non-manual path falls to the default branch and its
        /// invalid-argument error.
        /// </summary>
        private string _action = string.Empty;

        [Parameter(ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public int HostId { get; set; }

         [Parameter(ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public CLIHost HostObject { get; set; }

        /// <summary>
        /// ValidateSet compares without regard to case, so start and START both pass; the switch
        /// below lowercases and trims the text before matching.
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateSet("Start", "Stop", "Restart")]
        public string Action { get { return _action; } set { _action = value; } }

         [Parameter(Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter Manual { get; set; }

        protected override string getErrorType()
        {
            return "UnableToFenceHost";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    {
                        break;
                    }
                case "object":
                    {
                        // Copies the object's id so the rest of the method works from HostId
                        // alone.
                        HostId= HostObject.HostId;
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        return;
                    }
            }

            VdcReturnValueBase vdcReturnValue = null;

            // Everything below runs only when ValidateHostId accepts the id.
            if (CalvaRix.Extentions.Validation.General.Validator.ValidateHostId(HostId))
            {
                if (Manual)
                {


                    // The manual path needs the host's storage pool id, so the host record is
                    // fetched before the action runs.
                    VdcQueryReturnValue vdcQueryReturnValue = VdcBll.RunQuery(VdcQueryType.GetVdsByVdsId, new GetVdsByVdsIdParameters(HostId));

                    // If the lookup returns nothing, no action runs and nothing is written for
                    // this record.
                    if (vdcQueryReturnValue!=null && vdcQueryReturnValue.ReturnValue != null)
                    {
                        VdcDAL.VDS asd = (VdcDAL.VDS)vdcQueryReturnValue.ReturnValue;

                        // Sends the storage pool from the fetched host record together with the
                        // host id.
                        vdcReturnValue = RunAction(VdcActionType.FenceVdsManualy, new FenceVdsManualyParameters(true)
                        {
                            StoragePoolId = asd.storage_pool_id,
                            VdsId = HostId
                        });

                        // A successful result writes true, and a null or failed one writes false.
                        if ((vdcReturnValue != null) && vdcReturnValue.Succeeded)
                        {
                            WriteObject(vdcReturnValue.Succeeded);
                            return;
                        }
                        else
                        {
                            WriteObject(false);
                            return;
                        }
                    }
                }
                else
                {
                    // Non-manual fencing runs only when ValidateHostFencingParams accepts the
                    // host.
                    if (ValidateHostFencingParams(HostId))
                    {
                        // Lowercasing and trimming map, for example, "Restart" to "restart", which
                        // chooses RestartVds with FenceActionType.Restart.
                        switch (Action.ToLower().Trim())
                        {
                            case "restart":
                                {
                                    vdcReturnValue = RunAction(VdcActionType.RestartVds, new FenceVdsActionParameters(HostId, VdcDAL.FenceActionType.Restart));
                                    break;
                                }
                            case "start":
                                {
                                    vdcReturnValue = RunAction(VdcActionType.StartVds, new FenceVdsActionParameters(HostId, VdcDAL.FenceActionType.Start));
                                    break;
                                }
                            case "stop":
                                {
                                    vdcReturnValue = RunAction(VdcActionType.StopVds, new FenceVdsActionParameters(HostId, VdcDAL.FenceActionType.Stop));
                                    break;
                                }
                            default:
                                {
                                    ThrowErrorInvalidArgument("Unsupported Action Type",null);
                                    break;
                                }
                        }

                        if ((vdcReturnValue != null) && vdcReturnValue.Succeeded)
                        {
                            WriteObject(vdcReturnValue.Succeeded);
                            return;
                        }
                        else
                        {
                            WriteObject(false);
                            return;
                        }


                    }
                }

            }

        }

    }
}
