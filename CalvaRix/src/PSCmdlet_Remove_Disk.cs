/*
 * Implements Remove-Disk, which detaches disks from a VM given either by ids or as objects. Each
 * parameter set fills in the other form: ids are looked up among the VM's disks to get objects,
 * and objects supply their snapshot ids. The ids go to RemoveDisksFromVm, and the disk objects are
 * written to the pipeline only when that action succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Provider;
using System.Runtime.InteropServices;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcCommon.VdcQueries;
using CalvaRix.Extentions.Validation.General;
using UI.Common;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Remove, "Disk", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Disk : CLIVmCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public Guid VmId
        {
            get;
            set;
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public CLIVm VmObject
        {
            get;
            set;
        }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public List<Guid> DiskIds
        {
            get;
            set;
        }

        [Parameter(Position = 1, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public List<CLIImage> DiskObjects
        {
            get;
            set;
        }

        protected override string getErrorType()
        {
            return "UnableToRemoveDisk";
        }

        protected override void QProcessRecord()
        {
            switch ( ParameterSetName )
            {
                case "details":
                    if ( Validator.ValidateVmId( VmId ) )
                    {
                        // The true argument is passed through to GetCliVmById, and the returned VM
                        // supplies the disk list used for matching.
                        VmObject = GetCliVmById( VmId, true );
                        DiskObjects = new List<CLIImage>();
                        List<CLIImage> allDisksOnVm = VmObject.GetDiskImages();
                        // Disks are matched by SnapshotId. An id with no matching disk adds a null
                        // entry, so both lists stay the same length.
                        DiskIds.Each( a => DiskObjects.Add( allDisksOnVm.FirstOrDefault( b => new Guid( b.SnapshotId ) == a ) ) );
                    }
                    break;
                case "object":
                    VmId = new Guid( VmObject.VmId );
                    if ( Validator.ValidateVmId( VmId ) )
                    {
                        DiskIds = new List<Guid>();
                        // The disk id sent to the backend is each object's SnapshotId parsed as a
                        // Guid.
                        DiskObjects.Each( a => DiskIds.Add( new Guid(a.SnapshotId) ) );
                    }
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }
            
            var removeReturnValue = RunAction(VdcActionType.RemoveDisksFromVm, new RemoveDisksFromVmParameters(VmId, DiskIds));
            
            // A null result or an unsuccessful action writes nothing.
            if (removeReturnValue != null && removeReturnValue.Succeeded)
            {
                DiskObjects.Each(a => WriteObject(a));
            }
        }
    }
}
