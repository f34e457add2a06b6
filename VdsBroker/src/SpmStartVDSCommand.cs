/*
 * Starts SPM on a host and waits for it: spmStart returns a task id, polled once a second through
 * the HSMGetTaskStatus command until the task is finished or unknown. The SPM status is then read
 * with the SpmStatus command and becomes the return value whatever the task's result was, and the
 * task is cleared afterwards, a failed clear only being logged.
 */
using System;
using VdcCommon;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcDAL;
using CookComputing.XmlRpc;
using VdcCommon.AsyncTasks;
using VdcCommon.Errors;
using VdsBroker;

namespace VdsBroker
{
    internal class SpmStartVDSCommand : VdsBrokerCommand
    {
        private OneUuidReturnForXmlRpc _result;

        internal SpmStartVDSCommand(SpmStartVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private SpmStartVDSCommandParameters ParametersData
        {
            get { return (Parameters as SpmStartVDSCommandParameters); }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            // RecoveryMode is sent as its integer value and SCSIFencing as its lower-cased string
            // form.
            _result = Broker.spmStart(ParametersData.StoragePoolId.ToString(),
                ParametersData.PrevId, ParametersData.PrevLVER, (int)ParametersData.RecoveryMode, ParametersData.SCSIFencing.ToString().ToLower());
            
            ProceedProxyReturnValue();

            // Runs after the status check; mUuid must hold a Guid string or this throws.
            Guid taskId = new Guid(_result.mUuid);

            QLogger.Instance.InfoFormat("spmStart polling started: taskId = {0}", taskId);
                VdcCommon.AsyncTasks.AsyncTaskStatus taskStatus;
            // The loop ends only on finished or unknown; a task whose state is missing comes back
            // unknown from ParseTaskStatus and so stops it.
            do
            {
                System.Threading.Thread.Sleep(1000);
                taskStatus =
                    (VdcCommon.AsyncTasks.AsyncTaskStatus)
                    ResourceManager.Instance.RunVdsCommand(
                        VdcCommon.VDSCommands.VDSCommandType.HSMGetTaskStatus,
                        new HSMTaskGuidBaseVDSCommandParameters(Vds.vds_id,
                                                                taskId)).ReturnValue;
                QLogger.Instance.InfoFormat("spmStart polling - task status: {0}", taskStatus.Status.ToString());
            } while (taskStatus.Status != AsyncTaskStatusEnum.finished &&
                taskStatus.Status != AsyncTaskStatusEnum.unknown);

            // A failed task is only logged; the SPM status read next is what the caller receives.
            if (!taskStatus.TaskEndedSuccessfully)
            {
                QLogger.Instance.ErrorFormat("Start SPM Task failed - result: {0}, message: {1}", taskStatus.Result.ToString(), taskStatus.Message);
            }

            SpmStatusResult ssr =
                (SpmStatusResult)
                ResourceManager.Instance.RunVdsCommand(VdcCommon.VDSCommands.VDSCommandType.SpmStatus,
                    new SpmStatusVDSCommandParameters(Vds.vds_id, ParametersData.StoragePoolId)).ReturnValue;

            QLogger.Instance.InfoFormat("spmStart polling ended. spm status: {0}", ssr.SpmStatus.ToString());

            // Should the SpmStatus call above throw, this clear is not reached; a failure here is
            // logged and the status is still returned.
            try
            {
                ResourceManager.Instance.RunVdsCommand(
                    VdcCommon.VDSCommands.VDSCommandType.HSMClearTask,
                    new HSMTaskGuidBaseVDSCommandParameters(Vds.vds_id, taskId));
            }
            catch
            {
                QLogger.Instance.ErrorFormat("Could not clear spmStart task (id - {0}), continuing with SPM selection.", taskId);
            }

            ReturnValue = ssr;
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
