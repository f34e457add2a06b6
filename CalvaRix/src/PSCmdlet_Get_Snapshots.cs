/*
 * Lists the snapshot disk images of one VM. The VM is given by VmId, with an optional Drive
 * filter, in the default set, or by a CLIVm in the "object" set. QProcessRecord first fills in
 * whichever of VmId and VmObject was not supplied. It then gets images through
 * GetVmSnapshotsByDrive and compares them with the VM's current disk images. ShowCurrentSnapshot
 * both disables the error on a short result and stops the current images from being filtered out.
 */
namespace CalvaRix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management.Automation;
    using VdcBLL = VdcFrontend.Frontend;
    using VdcCommon;
    using VdcCommon.VdcAction;
    using VdcCommon.VdcQueries;
    using VdcDAL;
    using CalvaRix.Extentions.Validation.General;


    [Cmdlet(VerbsCommon.Get, "Snapshot", DefaultParameterSetName = DEFAULT_PARAM_SET)]
    public class PSCmdlet_Get_Snapshots : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;

        [ValidateNotNull]
        [Parameter(Position = 0, ParameterSetName = DEFAULT_PARAM_SET, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get { return _vmId; }
            set { _vmId = value; }
        }

        [ValidateNotNull]
        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get { return _vmObject; }
            set { _vmObject = value; }
        }
        [Parameter(ParameterSetName = DEFAULT_PARAM_SET, Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string Drive
        {
            get;
            set;
        }

        [Parameter(Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Shows all snapshot including current disk image.")]
        public SwitchParameter ShowCurrentSnapshot
        {
            get;
            set;
        }


        #region CmdletBase<CLITemplate> Implementation

        protected override string getErrorType()
        {
            return "UnableToGetSnapshot";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "object":
                    // The object set copies the guid from the piped VM so the query below can use
                    // VmId in both sets.
                    VmId = VmObject.mVmStatic.vm_guid;
                    break;
                case DEFAULT_PARAM_SET:
                    // The default set looks up the CLIVm because the current disk list below is
                    // read from the object.
                    VmObject = GetCliVmById(VmId, true);
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }

            // A null VmObject, e.g. a failed lookup, ends the record with no output.
            if (VmObject != null)
            {
                // The switch is inverted into ThrowErrorOnFailure: without it a short result
                // raises an error, with it whatever list the query gave is used.
                List<DiskImage> snapshots = GetVmSnapshotsByDrive(VmId, Drive, !ShowCurrentSnapshot);
                List<CLIImage> disks = VmObject.GetDiskImages();

                if (snapshots != null)
                {
                    foreach (DiskImage image in snapshots)
                    {
                        if (ShowCurrentSnapshot)
                            WriteObject(new CLIImage(image));
                        else if (!disks.Any(a => a.SnapshotId == image.image_guid.ToString()))
                            WriteObject(new CLIImage(image));
                    }
                }
            }
        }

        protected List<DiskImage> GetVmSnapshotsByDrive(Guid VmId, string Drive, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue vdcRetVal = VdcBLL.RunQuery(VdcQueryType.GetAllVmSnapshotsByDrive, new GetAllVmSnapshotsByDriveParameters(VmId, Drive));
            // When errors are wanted, a list needs more than one entry to count as found. One
            // image with the switch off goes to the error branch; with the switch on it is
            // returned. A null ReturnValue always goes to the else branch.
            if (vdcRetVal != null && vdcRetVal.ReturnValue != null && (((List<DiskImage>)vdcRetVal.ReturnValue).Count > 1 || !ThrowErrorOnFailure))
            {
                return ((List<DiskImage>)vdcRetVal.ReturnValue);
            }
            else
            {
                // The message names the drive only when a drive was given.
                if (ThrowErrorOnFailure && (!string.IsNullOrEmpty(Drive)))
                    ThrowError(string.Format("Failed locating Snapshots for Vm id {0} By Drive {1}.", VmId, Drive), ErrorCategory.ObjectNotFound);
                else if (ThrowErrorOnFailure)
                    ThrowError(string.Format("Failed locating Snapshots for Vm with id {0}.", VmId), ErrorCategory.ObjectNotFound);

                // Callers must cope with null; QProcessRecord checks for it before iterating.
                return null;
            }
        }

        #endregion
    }
}
