/*
 * Stops SPM on a host for one pool, only when the host is neither Down nor Problematic and has no
 * async tasks. The task count comes from the HSMGetAllTasksStatuses command; a network failure
 * there cancels the stop, while any other failure is logged and the stop goes ahead. Exceptions
 * reaching the outer handler are logged as warnings and set Succeeded to false, so none leave the
 * command.
 */
using System;
using System.Collections.Generic;
using VdcCommon;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcDAL;
using CookComputing.XmlRpc;
using System.Transactions;
using VdcCommon.AsyncTasks;
using VdcCommon.Errors;
using VdsBroker;

namespace VdsBroker
{
    internal class SpmStopVDSCommand : VdsBrokerCommand
    {
        internal SpmStopVDSCommand(SpmStopVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private SpmStopVDSCommandParameters ParametersData
        {
            get { return (Parameters as SpmStopVDSCommandParameters); }
        }
        protected override void ExecuteVdsBrokerCommand()
        {
            try
            {
                if ((Vds.status != VDSStatus.Down && Vds.status != VDSStatus.Problematic))
                {
                    bool stopSpm = true;
                    try
                    {
                        Dictionary<Guid, AsyncTaskStatus> asyncTasks = (Dictionary<Guid, AsyncTaskStatus>)ResourceManager.Instance.RunVdsCommand(VdcCommon.VDSCommands.VDSCommandType.HSMGetAllTasksStatuses,
                                    new VdcCommon.VDSCommands.VdsIdVDSCommandParametersBase(Vds.vds_id)).ReturnValue;
                        // Any task, in any state, blocks the stop. Example: two tasks give
                        // Succeeded false and no spmStop call; zero tasks give Succeeded true and
                        // the stop.
                        VDSReturnValue.Succeeded = stopSpm = (asyncTasks.Count == 0);
                    }
                    catch (VDSNetworkException)
                    {
                        QLogger.Instance.InfoFormat("SpmStopVDSCommand::Could not get tasks on vds {0} - network exception, not stopping spm! pool id {1}", Vds.vds_name, ParametersData.StoragePoolId);
                        VDSReturnValue.Succeeded = false;
                        // we don't stop spm in case of a VDSNetworkException!
                        stopSpm = false;
                    }
                    catch
                    {
                        // stopSpm keeps its initial true and Succeeded is left as it was, so the
                        // stop still proceeds.
                        QLogger.Instance.InfoFormat("SpmStopVDSCommand::Could not get tasks on vds {0}", Vds.vds_name);
                    }
                    if (stopSpm)
                    {
                        QLogger.Instance.InfoFormat("SpmStopVDSCommand::Stopping SPM on vds {0}, pool id {1}", Vds.vds_name, ParametersData.StoragePoolId);
                        status = Broker.spmStop(ParametersData.StoragePoolId.ToString());
                        // A failure from the broker call or the status handling is caught by the
                        // outer handler below.
                        ProceedProxyReturnValue();
                    }
                }
                else
                {
                    QLogger.Instance.InfoFormat("SpmStopVDSCommand:: vds {0} is in {1} status - not performing spm stop, pool id {2}", Vds.vds_name, Vds.status, ParametersData.StoragePoolId);
                    VDSReturnValue.Succeeded = false;
                }
            }
            catch (Exception exc)
            {
                QLogger.Instance.WarnFormat("could not stop spm of pool {0} on vds {1} - reason: {2}", ParametersData.StoragePoolId, ParametersData.VdsId, exc.ToString());
                VDSReturnValue.Succeeded = false;
            }
        }

        /// <summary>
        /// SpmStopError and PrepareImageErr are accepted without base handling; other codes get the
        /// base handling and then InitializeVdsError.
        /// </summary>
        protected override void ProceedProxyReturnValue()
        {
            VdcBllErrors s = GetReturnValueFromStatus(ReturnStatus);

            switch (s)
            {
                case VdcBllErrors.SpmStopError:
                case VdcBllErrors.PrepareImageErr:
                    {
                        break;
                    }
                default:
                    {
                        base.ProceedProxyReturnValue();
                        InitializeVdsError(s);
                        break;
                    }
            }
        }
    }
}
