/*
 * Sets a host's status through its manager and pushes the host's dynamic and statistics data to
 * it. If the database shows the host holds any SPM status other than None and the new status is
 * not Up, a ResetIrs command is run for the host's storage pool. That command's success then
 * becomes this command's result.
 */
namespace VdsBroker
{
    internal class SetVdsStatusVDSCommand : VdsIdVDSCommandBase
    {
        internal SetVdsStatusVDSCommand(VdcCommon.VDSCommands.SetVdsStatusVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsIdCommand()
        {
            VdcCommon.VDSCommands.SetVdsStatusVDSCommandParameters parameters = (VdcCommon.VDSCommands.SetVdsStatusVDSCommandParameters)Parameters;
            if (_vdsManager != null)
            {
                _vdsManager.setStatus(parameters.Status, Vds);
                _vdsManager.UpdateDynamicData(Vds.DynamicData);
                _vdsManager.UpdateStatisticsData(Vds.StatisticsData);

                // The SPM status is read fresh from the database instead of from the in-memory
                // host.
                VdcDAL.VDS vdsFromDb = VdcDAL.DbBroker.DbFacade.Instance.GetVdsByVdsId(parameters.VdsId);
                if (vdsFromDb.spm_status != VdcDAL.VdsSpmStatus.None && parameters.Status != VdcDAL.VDSStatus.Up)
                {
                    VdcUtils.QLogger.Instance.InfoFormat("SetVdsStatusVDSCommand::VSD {0} is spm and moved from up calling ResetIrs.", vdsFromDb.vds_name);
                    this.VDSReturnValue.Succeeded = ResourceManager.Instance.RunVdsCommand(VdcCommon.VDSCommands.VDSCommandType.ResetIrs, new VdcCommon.VDSCommands.ResetIrsVDSCommandParameters(Vds.storage_pool_id, Vds.host_name, Vds.vds_id)).Succeeded;
                }
            }
            else
            {
                VDSReturnValue.Succeeded = false;
            }
        }
    }
}
