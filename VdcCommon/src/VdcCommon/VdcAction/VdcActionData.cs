/*
 * Defines serializable parameter objects for VM pool actions, all derived from
 * VmPoolParametersBase, which holds a pool id and a storage domain id. Subclasses add a VM id, a
 * pool record, a VM definition with a count and a disk size, a user id, a user record or a
 * time-lease map. Most of these extras are fixed at construction in read-only fields. Some
 * constructors derive the pool id from the object passed in, and RemoveVmFromPoolParameters fixes
 * it at 0.
 */
using System;
using System.Runtime.Serialization;
using VdcCommon.Users;
using VdcDAL;
using VdcUtils;

namespace VdcCommon.VdcAction
{
    [Serializable]
    [DataContract]
    public class VmPoolParametersBase : VdcActionParametersBase
    {
        /// <summary>
        /// The private field is the serialized member, and VmPoolId reads and writes it.
        /// </summary>
        [DataMember]
        private int _vmPoolId;

        public VmPoolParametersBase(int vmPoolId)
        {
            _vmPoolId = vmPoolId;
        }

        public int VmPoolId 
        {   
            get { return _vmPoolId; }
            set { _vmPoolId = value; }
        }

        [DataMember]
        public Guid StorageDomainId { get; set; }
    }

    [DataContract]
    public class AddVmToPoolParameters : VmPoolParametersBase
    {
        [DataMember]
        private readonly Guid _vmId;

        public AddVmToPoolParameters(int vmPoolId, Guid vmId)
            : base(vmPoolId)
        {
            _vmId = vmId;
        }

        public Guid VmId
        {
            get { return _vmId; }
        }
    }

    [DataContract]
    public class VmPoolOperationParameters : VmPoolParametersBase
    {
        [DataMember]
        private readonly VdcDAL.vm_pools _vmPool;

        /// <summary>
        /// The pool's id is read while calling the base constructor, so a null pool throws before
        /// the body runs.
        /// </summary>
        public VmPoolOperationParameters(VdcDAL.vm_pools vm_pools)
            : base(vm_pools.vm_pool_id)
        {
            // A null description becomes an empty string before the pool is stored.
            vm_pools.vm_pool_description = vm_pools.vm_pool_description ?? string.Empty;
            _vmPool = vm_pools;
        }

        public VdcDAL.vm_pools VmPool
        {
            get { return _vmPool; }
        }
    }
    
    [DataContract]
    public class AddVmPoolWithVmsParameters : VmPoolOperationParameters
    {
        [DataMember]
        private VmStatic _vmStatic;

        [DataMember]
        private readonly int _vmsCount;

        [DataMember]
        private readonly int _diskSize;

        /// <summary>
        /// count and diskSize are stored as given, with no range check.
        /// </summary>
        public AddVmPoolWithVmsParameters(VdcDAL.vm_pools vmPool, VmStatic vm, int count, int diskSize)
            : base(vmPool)
        {
            _vmStatic = vm;
            _vmsCount = count;
            _diskSize = diskSize;
        }

        /// <summary>
        /// Unlike the count and disk size, the VM definition can be replaced after construction.
        /// </summary>
        public VmStatic VmStaticData
        {
            get { return _vmStatic; }
            set { _vmStatic = value; }
        }
        public int VmsCount
        {
            get { return _vmsCount; }
        }

        public int DiskSize
        {
            get { return _diskSize; }
        }


    }

    [DataContract]
    public class RemoveVmFromPoolParameters : VmPoolParametersBase
    {
        [DataMember]
        private readonly Guid _vmId;

        /// <summary>
        /// Passes 0 as the pool id, so VmPoolId stays 0 unless a caller sets it later.
        /// </summary>
        public RemoveVmFromPoolParameters(Guid vmId)
            : base(0)
        {
            _vmId = vmId;
        }

        public Guid VmId
        {
            get { return _vmId; }
        }
    }

    [Serializable]
    [DataContract]
    public class VmPoolSimpleUserParameters : VmPoolParametersBase
    {
        [DataMember]
        private readonly Guid _userId;

        public VmPoolSimpleUserParameters(int vmPoolId, Guid userId)
            : base(vmPoolId)
        {
            _userId = userId;
        }

        public Guid UserId
        {
            get { return _userId; }
        }
    }
    
    [DataContract]
    public class DetachUserFromTimeLeasedPoolParameters : VmPoolSimpleUserParameters
    {
        [DataMember]
        private readonly bool _isInternal;

        public DetachUserFromTimeLeasedPoolParameters(int vmPoolId, Guid userId, bool isInternal)
            : base(vmPoolId, userId)
        {
            _isInternal = isInternal;
        }
        
        public bool IsInternal
        {
            get { return _isInternal; }
        }
    }

    [DataContract]
    public class UpdateUserVmPoolParameters : VmPoolSimpleUserParameters
    {
        [DataMember]
        private readonly time_lease_vm_pool_map _userPoolMap;

        /// <summary>
        /// Both the pool id and the user id are read from the map, with map.id taken as the user
        /// id, so a null map throws.
        /// </summary>
        public UpdateUserVmPoolParameters(time_lease_vm_pool_map map) : base(map.vm_pool_id, map.id)
        {
            _userPoolMap = map;
        }

        public time_lease_vm_pool_map UserPoolMap
        {
            get { return _userPoolMap; }
        }
    }
    
    [Serializable]
    [DataContract]
    public class VmPoolUserParameters : VmPoolSimpleUserParameters
    {
        /// <summary>
        /// The user id comes from user.UserId, so user must not be null.
        /// </summary>
        public VmPoolUserParameters(int vmPoolId, VdcUser user, bool isInternal)
            : base(vmPoolId, user.UserId)
        {
            VdcUserData = user;
            IsInternal = isInternal;
        }

        /// <summary>
        /// The private setters keep VdcUserData and IsInternal at their constructor values, while
        /// VmId can be set at any time.
        /// </summary>
        [DataMember]
        public VdcUser VdcUserData { get; private set; }
        [DataMember]
        public bool IsInternal { get; private set; }
        [DataMember]
        public Guid VmId { get; set; }
    }

    [DataContract]
    public class AttachUserToTimeLeasedPoolParameters : VmPoolUserParameters
    {
        [DataMember]
        private readonly time_lease_vm_pool_map _userPoolMap;

        /// <summary>
        /// Always passes false as isInternal to the base constructor.
        /// </summary>
        public AttachUserToTimeLeasedPoolParameters(int vmPoolId, VdcUser user, time_lease_vm_pool_map map)
            : base(vmPoolId, user, false)
        {
            _userPoolMap = map;
        }

        public time_lease_vm_pool_map UserPoolMap
        {
            get { return _userPoolMap; }
        }
    }
}
