/*
 * Removes a volume group on a host with a single host command. The host id and the volume group id
 * both come from the parameters, and the result of that call sets Succeeded and picks the audit
 * type.
 */
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class RemoveVgCommand : StorageHandlingCommandBase
    {
         internal RemoveVgCommand(RemoveVgParameters parameters)
            : base(parameters)
        {
        }

        public string VgId
        { 
            get { return (Parameters as RemoveVgParameters).VgId; }
        }

         protected override void ExecuteCommand()
        {
            Succeeded = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.RemoveVG, new RemoveVGVDSCommandParameters(StoragePoolParametersBaseData.VdsId, (Parameters as RemoveVgParameters).VgId)).Succeeded;
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.VDS_REMOVE_VG : AuditLogType.VDS_REMOVE_VG_FAILED;
            }
        }
    }
}
