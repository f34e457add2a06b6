/*
 * Gives a host the lowest free positive SPM id in its storage pool. CanDoAction needs the host to
 * belong to a pool and to have no mapping yet. ExecuteCommand reads the pool's ids in ascending
 * order and stops at the first gap.
 */
using System;
using System.Linq;
using VdcUtils;
using VdcCommon.VdcAction;


using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using System.Transactions;
using VdcDAL.DbBroker.AuditLogHandling;


namespace VdcBLL
{
    [InternalCommand]
    class AddVdsSpmIdCommand : VdsCommand
    {
        internal AddVdsSpmIdCommand(VdsActionParameters parametars)
            : base( parametars)
        {
        }

        protected override bool CanDoAction()
        {           
            return Vds.storage_pool_id != Guid.Empty
                   &&DbFacade.Instance.Getvds_spm_id_mapByVdsId(VdsId)==null;
        }

        protected override void ExecuteCommand()
        {
            // Counts up from 1 while the sorted ids match. With ids 1, 2, 4, the loop passes 1 and
            // 2, then finds 3 ≠ 4 and picks 3. With 1, 2, 3 it picks 4, and with no ids it picks
            // 1.
            int vds_spm_id = 1;
            var mapSpmIdsOnStoragePoolId = from map in DbFacade.Instance.Getvds_spm_id_mapByStoragePoolId(Vds.storage_pool_id)
                           orderby map.vds_spm_id
                           select map.vds_spm_id;
            
            foreach (var item in mapSpmIdsOnStoragePoolId)
            {
                if (vds_spm_id != item)
                {
                    break;
                }
                else
                {
                    vds_spm_id++;
                }
                
            }
            

            DbFacade.Instance.Addvds_spm_id_map(new vds_spm_id_map(Vds.storage_pool_id, VdsId, vds_spm_id));

            
            Succeeded = true;
        }
    }
}
