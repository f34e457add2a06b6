/*
 * Writes VM pools selected by pool id, by user, or all pools. In the "object" parameter set,
 * validated ids are first copied from VmPoolObject and UserObject into VmPoolId and UserId. Both
 * parameter sets then share one dispatch: a pool id writes that pool, and a user id writes the
 * pools attached to that user. With neither given, every pool is written.
 */
using System;
using System.Management.Automation;
using Microsoft.Win32;
using CalvaRix.Extentions.Validation;
using CalvaRix.Extentions.Validation.General;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace CalvaRix
{
	[Cmdlet(VerbsCommon.Get, "VmPool", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_VmPool : CLIVmPoolCmdlet
    {
		[ValidateRange(0, Int32.MaxValue)]
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateVmPoollId()]
        public int? VmPoolId { get; set; }

        [ValidateNotNull]
		[Parameter(Position = 0, ParameterSetName = "details", Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
		[ValidateUserId()]
	    public Guid? UserId { get; set; }

		[ValidateNotNull]
        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIUser UserObject { get; set; }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public CLIVmPool VmPoolObject { get; set; }

		protected override string getErrorType()
		{
			return "UnableToGetSnapshot";
		}

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object":
                    if (VmPoolObject != null &&
                       Validator.ValidateVmPoollId(VmPoolObject.VmPoolId))
                    {
                        VmPoolId = VmPoolObject.VmPoolId;
                    }
                    if (UserObject != null)
                        if (Validator.ValidateUser(new Guid(UserObject.UserId)))
                        {
                            UserId = new Guid(UserObject.UserId);
                        }
                    break;
                case "details":
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // Checked after the object set has copied its ids, so passing both a pool object and a
            // user object is rejected as well.
            if (VmPoolId.HasValue && UserId.HasValue)
            {
                ThrowError("Please specify only one argument for query -UserId/-UserObject or -VmPoolId/-VmPoolObject.", ErrorCategory.InvalidArgument);
                return;
            }
            if (VmPoolId.HasValue)
            {
                WriteVmPoolById((int)VmPoolId, true);
            }
            else
                if (UserId.HasValue)
                {
                    WriteVmPoolsAttachedToUser((Guid)UserId, true);
                }
                else
                {
                    WriteAllVmPools(true);
                }
        }
    }
}
