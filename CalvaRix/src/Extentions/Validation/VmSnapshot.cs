/*
 * Confirms that a snapshot id belongs to a VM by fetching all of that VM's snapshot disk images
 * and looking for a matching vm_snapshot_id. With no Method attribute, it runs only after
 * ValidateBase has ensured sign-in. On a miss it raises ObjectNotFound when asked to, and
 * otherwise returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcFrontend;
using VdcDAL;
using VdcCommon.VdcQueries;
using I = CalvaRix.Infrastructure;

namespace CalvaRix.Extentions.Validation
{
    class VmSnapshot : ValidatiorBase
    {
        static bool ValidateVmSnapshot(Guid VmId, Guid VmSnapshotId, bool ThrowErrorOnFailure)
        {
            // The result is cast to the snapshot-specific return type and its value to a List of
            // DiskImage, so a different type from the query throws InvalidCastException.
            var vmSnapshotsResult = (GetAllVmSnapshotsByDriveQueryReturnValue)Frontend.RunQuery(
                VdcQueryType.GetAllVmSnapshotsByDrive, new GetAllVmSnapshotsByDriveParameters(VmId, null));
            if (vmSnapshotsResult != null && vmSnapshotsResult.ReturnValue != null && ((List<DiskImage>)vmSnapshotsResult.ReturnValue).FirstOrDefault(
                a => a.vm_snapshot_id == VmSnapshotId) != null)
                return true;

            if (ThrowErrorOnFailure)
                    I.Factory.BasePSCmdletBroker.GetInstance().ThrowError(
                        string.Format("Failed locating Snapshot {0} at Vm with id {1}.", VmSnapshotId, VmId),
                        System.Management.Automation.ErrorCategory.ObjectNotFound
                    );

            return false;
        }

        public static bool Validate(Guid VmId, Guid VmSnapshotId, bool ThrowErrorOnFailure)
        {
            return ValidateBase<VmSnapshot>(new object[] { VmId, VmSnapshotId, ThrowErrorOnFailure });
        }
    }
}
