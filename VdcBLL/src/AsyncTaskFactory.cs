/*
 * Builds async task objects from stored task records by reflection. The first Construct loads the
 * task row by id and hands it, with the creation info, to the second Construct. The second maps
 * the task type to a class name and invokes that class's non-public instance constructor that
 * takes the parameters object. Any failure there is logged and yields null instead of throwing.
 */
using System;
using VdcCommon.AsyncTasks;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcUtils;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal static class AsyncTaskFactory
    {
        private const string AsyncTaskClassContainerAssemblyName = "VdcBLL";
        private const string AsyncTaskClassPostfix = "AsyncTask";
        private const string EntityAsyncTaskPrefix = "Entity";
        private const string SpmAsyncTaskPrefix = "SPM";

        internal static SPMAsyncTask Construct(AsyncTaskCreationInfo creationInfo)
        {
            async_tasks tempTaskEntity = DbFacade.Instance.GetAsyncTaskById(creationInfo.TaskID);

            // if the action type retrieved from the database is illegal, create a temp action type to overcome exceptions
            if (tempTaskEntity == null || tempTaskEntity.action_parameters == null)
            {
                // A missing row, or one without action parameters, is replaced by a placeholder
                // record that is already finished and successful, so later steps have a usable
                // entity.
                tempTaskEntity = new async_tasks(VdcActionType.Unknown, AsyncTaskResultEnum.success,
                              AsyncTaskStatusEnum.finished, creationInfo.TaskID,
                              new VdcActionParametersBase());
                // Forcing the type to unknown makes GetAsyncTaskTypeName choose the SPM class
                // rather than the Entity class for this placeholder.
                creationInfo.TaskType = AsyncTaskType.unknown;
            }
            AsyncTaskParameters asyncTaskParams = new AsyncTaskParameters(creationInfo, tempTaskEntity);
            return Construct(creationInfo.TaskType, asyncTaskParams);
        }

        internal static SPMAsyncTask Construct(AsyncTaskType taskType, AsyncTaskParameters asyncTaskParams)
        {
            try
            {
                System.Type asyncTaskType = System.Type.GetType(GetAsyncTaskTypeName(taskType));
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                Type[] argumentsTypes = new Type[1];
                argumentsTypes[0] = asyncTaskParams.GetType();
                object[] arguments = new object[1];
                arguments[0] = asyncTaskParams;
                // The lookup uses the runtime type of asyncTaskParams as the single argument type.
                // If no constructor matches, ctor is null and Invoke throws, which the catch below
                // turns into a null result.
                System.Reflection.ConstructorInfo ctor = asyncTaskType.GetConstructor(flags,null,System.Reflection.CallingConventions.HasThis, argumentsTypes, null);
                return ctor.Invoke(arguments) as SPMAsyncTask;
            }
            catch (Exception ex)
            {
                QLogger.Instance.Error(string.Format("AsyncTaskFactory: Failed to get type information using reflection for AsyncTask type: {0}.", taskType), ex);
                return null;
            }
        }

        private static string GetAsyncTaskTypeName(AsyncTaskType taskType)
        {
            // The first constant is used as a namespace prefix. AsyncTaskType.unknown gives
            // "VdcBLL.SPMAsyncTask" and every other value gives "VdcBLL.EntityAsyncTask".
            // Type.GetType resolves such an unqualified name only in the calling assembly or the
            // core library.
            return string.Format("{0}.{1}{2}", AsyncTaskClassContainerAssemblyName, taskType == AsyncTaskType.unknown ? SpmAsyncTaskPrefix : EntityAsyncTaskPrefix, AsyncTaskClassPostfix);
        }

    }
}
