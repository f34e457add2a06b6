/*
 * Deletes a host's SPM id mapping. It inherits from AddVdsSpmIdCommand but overrides both
 * CanDoAction and ExecuteCommand, so none of the id-allocation logic runs.
 */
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
    class RemoveVdsSpmIdCommand : AddVdsSpmIdCommand
    {
        internal RemoveVdsSpmIdCommand(VdsActionParameters parametars)
            : base( parametars)
        {
        }

        protected override void ExecuteCommand()
        {
            DbFacade.Instance.Removevds_spm_id_map(VdsId);
            Succeeded = true;
        }

        /// <summary>
        /// Runs only when the host has a mapping, the reverse of the add command's check.
        /// </summary>
        protected override bool CanDoAction()
        {
            return DbFacade.Instance.Getvds_spm_id_mapByVdsId(VdsId) != null;
        }
    }
}
