using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// A container class representing a request for an action
    /// that is performed on an ad element.
    /// This class derives from the basic 'VdcActionParametersBase'.
    /// </summary>
    [DataContract]
    public class AdElementParametersBase : VdcActionParametersBase
    {
        [DataMember]
        private readonly Guid _adElementId;

        /// <summary>
        /// The id is fixed at construction. The subclasses pass it in from their own source object.
        /// </summary>
        public AdElementParametersBase(Guid adElementId)
        {
            _adElementId = adElementId;
        }

        public Guid AdElementId
        {
            get { return _adElementId; }
        }
    }

    /// <summary>
    /// A container class representing a request for an action
    /// that is performed on an ad Group.
    /// This class derives from <seea cref="AdElementParametersBase"/>.
    /// </summary>
    [DataContract]
    public class AdGroupElementParametersBase : AdElementParametersBase
    {
        [DataMember]
        private readonly ad_groups _adGroup;

        /// <summary>
        /// The element id is taken from adGroup.id, so a null group throws here.
        /// </summary>
        public AdGroupElementParametersBase(ad_groups adGroup)
            : base(adGroup.id)
        {
            _adGroup = adGroup;
        }

        public ad_groups AdGroup
        {
            get { return _adGroup; }
        }
    }

    /// <summary>
    /// A container class representing a request for an action
    /// that is performed on an ad Group and a virtual machine.
    /// This class derives from <seea cref="AdGroupElementParametersBase"/>.
    /// </summary>
    [DataContract]
    public class VmToAdGroupParameters : AdGroupElementParametersBase
    {
        [DataMember]
        private readonly Guid _vmId;

        public VmToAdGroupParameters(Guid vmId, ad_groups adGroup) : base(adGroup)
        {
            _vmId = vmId;
        }

        public Guid VmId
        {
            get { return _vmId; }
        }
    }

    /// <summary>
    /// A container class representing a request for an action
    /// that is performed on an ad element and a virtual machine.
    /// This class derives from <seea cref="AdElementParametersBase"/>.
    /// </summary>
    [DataContract]
    public class VmToAdElementParameters : AdElementParametersBase
    {
        [DataMember]
        private readonly Guid _vmId;

        public VmToAdElementParameters(Guid adElementId, Guid vmId) : base(adElementId)
        {
            _vmId = vmId;
        }

        public Guid VmId
        {
            get { return _vmId; }
        }
    }

    /// <summary>
    /// Pool ids are int, unlike the Guid element and VM ids.
    /// </summary>
    [DataContract]
    public class VmPoolToAdElementParameters : AdElementParametersBase
    {
        [DataMember]
        private readonly int _vmPoolId;

        public VmPoolToAdElementParameters(Guid adElementId, int vmPoolId)
            : base(adElementId)
        {
            _vmPoolId = vmPoolId;
        }

        public int VmPoolId
        {
            get { return _vmPoolId; }
        }
    }

    [DataContract]
    public class VmPoolToAdGroupParameters : AdGroupElementParametersBase
    {
        /// <summary>
        /// IsInternal is serialized through the auto-property's own data member.
        /// </summary>
        public VmPoolToAdGroupParameters(int vmPoolId, ad_groups group, bool isInternal)
            : base(group)
        {
            VmPoolId = vmPoolId;
            IsInternal = isInternal;
        }

        [DataMember]
        public int VmPoolId { get; private set; }

        [DataMember]
        public bool IsInternal { get; private set; }
    }

    [DataContract]
    public class DetachAdGroupFromTimeLeasedPoolParameters : VmPoolToAdElementParameters
    {
        /// <summary>
        /// IsInternal is separate from the one in VmPoolToAdGroupParameters, because the two
        /// classes do not share a base that holds it.
        /// </summary>
        [DataMember]
        private readonly bool _isInternal;

        public DetachAdGroupFromTimeLeasedPoolParameters(Guid adElementId, int vmPoolId, bool isInternal)
            : base(adElementId, vmPoolId)
        {
            _isInternal = isInternal;
        }

        public bool IsInternal
        {
            get { return _isInternal; }
        }
    }

    [DataContract]
    public class ADElementTimeLeasedVmPoolParametersBase : VmPoolToAdElementParameters
    {
        [DataMember]
        private readonly time_lease_vm_pool_map _map;

        /// <summary>
        /// The map supplies both ids: map.id becomes AdElementId and map.vm_pool_id becomes
        /// VmPoolId. A null map throws.
        /// </summary>
        public ADElementTimeLeasedVmPoolParametersBase(time_lease_vm_pool_map map)
            : base(map.id, map.vm_pool_id)
        {
            _map = map;
        }

        public time_lease_vm_pool_map TimeLeasedVmPoolMap
        {
            get { return _map; }
        }
    }

    [DataContract]
    public class AttachAdGroupTimeLeasedPoolCommandParameters : ADElementTimeLeasedVmPoolParametersBase
    {
        [DataMember]
        private readonly ad_groups _adGroup;

        /// <summary>
        /// The group is stored alongside the map and not used for the ids, so the two can refer to
        /// different elements.
        /// </summary>
        public AttachAdGroupTimeLeasedPoolCommandParameters(ad_groups group, time_lease_vm_pool_map map)
            : base(map)
        {
            _adGroup = group;
        }

        public ad_groups AdGroup
        {
            get { return _adGroup; }
        }
    }

    [DataContract]
    public class SetAdGroupRoleParameters : AdGroupElementParametersBase
    {
        [DataMember]
        private readonly bool _isRestored;

        /// <summary>
        /// This is readonly after construction. It is sent with the group that the base class
        /// holds.
        /// </summary>
        public SetAdGroupRoleParameters(ad_groups adGroup, bool isRestored)
            : base(adGroup)
        {
            _isRestored = isRestored;
        }

        public bool IsRestored
        {
            get { return _isRestored; }
        }
    }
}
