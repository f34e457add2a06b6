using System;
using System.Runtime.Serialization;
using VdcCommon.VdcAction;

namespace VdcCommon.AsyncTasks
{
    /// <summary>
    /// Representing AsyncTask status values
    /// ENUM-based contract for WCF and EF
    /// </summary>
    [Serializable]
    [DataContract]
    public enum AsyncTaskStatusEnum
    {
        /// <summary>
        /// Each value is explicit and marked EnumMember so WCF serializes it. Renaming a member
        /// changes its wire name.
        /// </summary>
        [EnumMember]
        unknown = 0,

        [EnumMember]
        init = 1,

        [EnumMember]
        running = 2,

        [EnumMember]
        finished = 3,

        [EnumMember]
        aborting = 4,

        [EnumMember]
        cleaning = 5,
        [EnumMember]
        failed_with_error,
    }


    /// <summary>
    /// Representing AsyncTask result values
    /// ENUM-based contract for WCF and EF
    /// </summary>
    [Serializable]
    [DataContract]
    public enum AsyncTaskResultEnum
    {
        /// <summary>
        /// success is zero, so a default or unset result reads as success.
        /// </summary>
        [EnumMember]
        success = 0,

        [EnumMember]
        failure = 1,

        [EnumMember]
        cleanSuccess = 2,

        [EnumMember]
        cleanFailure = 3
    }


    /// <summary>
    /// Representing AsyncTask type values
    /// </summary>
    public enum AsyncTaskType
    {
        /// <summary>
        /// unknown is zero, so an unset task type reads as unknown.
        /// </summary>
        unknown = 0,
        copyImage = 1,
        moveImage = 2,
        createVolume = 3,
        deleteVolume = 4,
        deleteImage = 5,
        mergeSnapshots = 6,
        moveMultipleImages = 7,
        // members VdcBLL uses, appended
        vdsCommand,
    }

    /// <summary>
    /// Called with an ended task and its action parameters. Implementers decide what the returned
    /// bool means.
    /// </summary>
    public interface IEndedTaskVisitor
    {
        bool Visit(EndedTaskInfo taskInfo, VdcActionParametersBase parameters);
    }
}
