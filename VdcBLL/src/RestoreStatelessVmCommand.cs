/*
 * Restores a stateless VM by rolling its disks back to the snapshots recorded in its stateless
 * image mappings, using a single RestoreAllSnapshots action that covers all of them.
 */
#region

using System.Collections.Generic;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

#endregion

namespace VdcBLL
{
    [InternalCommand]
    internal class RestoreStatelessVmCommand : VmCommand
    {
        internal RestoreStatelessVmCommand(VmOperationParameterBase parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
        }

        /// <summary>
        /// The stateless mappings are removed once the restore of their snapshots succeeds. When no mappings exist,
        /// no restore is started, but the command still succeeds.
        /// </summary>
        protected override void ExecuteCommand()
        {
            List<stateless_vm_image_map> images = DbFacade.Instance.GetStatelessVmImageMapByVmId(VmId);
            // One snapshot is loaded per mapping, keyed by the mapping's image_guid, so imagesList
            // follows the order of the mappings.
            var imagesList = new List<DiskImage>(images.Count);
            foreach (stateless_vm_image_map image in images)
            {
                imagesList.Add(DbFacade.Instance.GetSnapshotById(image.image_guid));
            }
            if (imagesList.Count > 0)
            {
                // All snapshots go into one nested action with its own logging turned off, and
                // only its Succeeded flag decides whether the mappings are removed.
                var result = Backend.Instance.RunAction(VdcActionType.RestoreAllSnapshots,
                                           new RestoreAllSnapshotsParameters(Vm.vm_guid, System.Guid.Empty)
                                               {
                                                   ShouldBeLogged = false,
                                                   ImagesList = imagesList
                                               });
                // If the restore fails, the mappings stay in the database and Succeeded remains
                // unset.
                if (!result.Succeeded)
                {
                    return;
                }
                foreach (stateless_vm_image_map image in images)
                {
                    DbFacade.Instance.RemoveStatelessVmImageMap(image.image_guid);
                }
            }
            Succeeded = true;
        }
    }
}
