using System;
using System.ServiceModel;
using System.Transactions;
using VdcDAL;
using VdcDAL.Business_Entities;


namespace VdcDAL.Business_Entities
{
    /// <summary>
    /// AutoStartVdsId is nullable so that no host can be told apart from any real host id.
    /// </summary>
    public interface IVdsAsyncCommand
    {
        void Rerun();
        void RunningSucceded();
        bool AutoStart { get; }
        int? AutoStartVdsId { get; }
    }

    /// <summary>
    /// Each known type listed here lets the serializer send that concrete type where a parameter is
    /// declared as a base or object; a new entity passed that way must be added or the call fails
    /// when serialized.
    /// </summary>
    [ServiceContract()]
    [ServiceKnownType(typeof(VDS))]
    [ServiceKnownType(typeof(VmTemplate))]
    [ServiceKnownType(typeof(storage_domains))]
    [ServiceKnownType(typeof(VdcDAL.SessionState))]
    [ServiceKnownType(typeof(AdUser))]
    [ServiceKnownType(typeof(storage_pool))]
    [ServiceKnownType(typeof(AuditLog))]
    [ServiceKnownType(typeof(ad_groups))]
    [ServiceKnownType(typeof(VDSGroup))]
    [ServiceKnownType(typeof(VM))]
    [ServiceKnownType(typeof(DbUser))]
    [ServiceKnownType(typeof(vm_pools))]
    public interface IVdsEventListener
    {

        /// <summary>
        /// One-way calls return nothing and report no fault to the caller, so the sender cannot
        /// learn whether the engine handled the event.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void VdsNotResponding(VDS vds);
        /// <summary>
        /// The domainId argument is sent with every call, including types that are not
        /// Domain-related, so callers must pass some Guid even when it has no meaning for that
        /// type.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void VdsNonOperational(int vdsId, VdsMovedToNonOperationalType type, bool logCommand, bool saveToDb, Guid domainId);
        [OperationContract(IsOneWay = true)]
        void VdsMovedToMaintanance(int vdsId);
        [OperationContract(IsOneWay = true)]
        void StorageDomainNotOperational(Guid storageDomainId, Guid storagePoolId);
        [OperationContract(IsOneWay = true)]
        void MasterDomainNotOperational(Guid storageDomainId, Guid storagePoolId);
        [OperationContract(IsOneWay = true)]
        void ProcessOnVmStop(Guid vmId);
        [OperationContract(IsOneWay = true)]
        void VdsUpEvent(int vdsId);
        /// <summary>
        /// The old state comes as a full VM while the new one comes only as VmDynamic, so compare
        /// only fields the dynamic part carries.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ProcessOnClientIpChange(VDS vds, VM vm_old, VmDynamic vm_new);
        [OperationContract(IsOneWay = true)]
        void ProcessOnCpuFlagsChange(int vdsId);
        [OperationContract(IsOneWay = true)]
        void ProcessOnVmPoweringUp(int vds_id, Guid vmid, string display_ip, int display_port);

        #region IVdsAsyncCommand
        /// <summary>
        /// rerun the command after it failed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Rerun(Guid vmId);
        /// <summary>
        /// Invoked when command finished running
        /// command can use this method to run other actions if neccessary
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void RunningSucceded(Guid vmId);

        [OperationContract(IsOneWay = true)]
        void RemoveAsyncRunningCommand(Guid vmId);
        #endregion
        [OperationContract(IsOneWay = true)]
        void HandleVmSessionStateChanged(Guid vmId, SessionState session);

        #region IrsBrokerCommand


        /// <summary>
        /// this method is for honoring the vds spm priority.
        /// this method is called by a new SPM only!, it means that the thread that
        /// calls this method is a new SPM
        ///
        /// honors the vds spm priority:
        /// 1.go over all the vds in the system 
        /// 2.for each vds do a vdsmSend to connectStoragePool
        /// 3.when we finished the whole run over vds that are up, we clear the vds_spm_id_map
        ///   so we always know only on the recent vdss
        /// 
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StoragePoolUpEvent(storage_pool storagePool, bool isNewSpm);

        /// <summary>
        /// The outcome travels as a flag, so a failed fence still arrives through this call rather
        /// than as a fault.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void VdsFenced(int vdsId, bool succeeded);

        /// <summary>
        /// this method is also for SPM related operations!, 
        /// this method is called over the same thread that runs another SPM opreations
        /// 
        /// Sets the status of the given storage pool.
        /// 
        /// if the status of the pool is the SAME as the new status, nothing is done.
        /// else: set the status to the new one.
        /// 
        /// if the new status is Maintenance (which indicate that the spm status is free):
        ///     a cmd is issued to disconnect all hsm - which doesn't have to do with the spm
        /// 
        /// if the new status is Problematic (which indicates that the spm status is contending):
        ///     cmd is issued to connect the hsms.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StoragePoolStatusChange(Guid storagePoolId, VdcDAL.StoragePoolStatus status, AuditLogType auditLogType
            ,VdcCommon.Errors.VdcBllErrors error);

        /// <summary>
        /// Sets the status of the given storage pool.
        /// 
        /// if the status of the pool is the SAME as the new status, nothing is done.
        /// else, set the status to the new one.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StoragePoolStatusChanged(Guid storagePoolId, VdcDAL.StoragePoolStatus status);
        /// <summary>
        /// Run failed auto start vm
        /// </summary>
        /// <param name="vmId">vmId</param>
        [OperationContract(IsOneWay = true)]
        void RunFailedAutoStartVM(Guid vmId);

        #endregion

        /// <summary>
        /// Restart Vds
        /// </summary>
        [OperationContract]
        bool RestartVds(int vdsId);
    }
}
