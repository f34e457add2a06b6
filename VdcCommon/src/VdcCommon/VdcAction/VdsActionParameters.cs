/*
 * Parameter objects for host actions, all built on VdsActionParameters, which carries the host id.
 * Subclasses add a fence action and its outcome, a reboot flag, and a full VdsStatic record with a
 * root password and fencing options for add and update. Others carry install settings, a cluster
 * move with interfaces, or maintenance requests for one or many hosts. Most values are set only
 * through constructors and exposed read-only, while a few flags stay settable afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcCommon.VDSCommands;

namespace VdcCommon.VdcAction
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class VdsActionParameters : VdcActionParametersBase
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly int _vdsId;

        public VdsActionParameters(int vdsId)
        {
            _vdsId = vdsId;
        }
        /// <summary>
        /// vds entity id
        /// </summary>
        public int VdsId
        {
            get { return _vdsId; }
        }
    }


    [System.Runtime.Serialization.DataContractAttribute()]
    public class FenceVdsActionParameters : VdsActionParameters
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly FenceActionType _action;

        public FenceVdsActionParameters(int vdsId, FenceActionType action)
            : base(vdsId)
        {
            _action = action;
        }

        public FenceActionType Action
        {
            get { return _action; }
        }
    }

    /// <summary>
    /// filter is used to "clear" a vds from spm status
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class FenceVdsResultTreatmentParameters : FenceVdsActionParameters
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Boolean Succeeded { get; set; }

        /// <summary>
        /// The action is fixed to Status; only the success flag varies, and it stays settable after
        /// construction.
        /// </summary>
        public FenceVdsResultTreatmentParameters(int vdsId, Boolean succeeded)
            : base(vdsId, FenceActionType.Status)
        {
            Succeeded = succeeded;
        }
    }


    /// <summary>
    /// used to shutdaown or restart vds machines.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class VdsShutdownParameters : VdsActionParameters
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Boolean Reboot { get; private set; }
        public VdsShutdownParameters(int vdsId, Boolean reboot)
            : base(vdsId)
        {
            Reboot = reboot;
        }
    }

    [System.Runtime.Serialization.DataContractAttribute()]
    public class VdsOperationActionParameters : VdsActionParameters
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly VdsStatic _vdsStatic;

        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly string _rootPassword;


        /// <summary>
        /// A null vdsStatic throws NullReferenceException when its vds_id is read for the base
        /// constructor. An empty ManagmentIp is replaced with null on the caller's own object,
        /// since that same reference is stored, so an empty address and a missing one reach later
        /// code alike.
        /// </summary>
        public VdsOperationActionParameters(VdsStatic vdsStatic, string rootPassword)
            : base(vdsStatic.vds_id)
        {
            if (vdsStatic.ManagmentIp == String.Empty)
                vdsStatic.ManagmentIp = null;
            _vdsStatic = vdsStatic;
            _rootPassword = rootPassword;

        }
        /// <summary>
        /// Leaves RootPassword null.
        /// </summary>
        public VdsOperationActionParameters(VdsStatic vdsStatic)
            : this(vdsStatic, null)
        {
        }

        public VdsStatic VdsStaticData
        {
            get { return _vdsStatic; }
        }

        public string RootPassword
        {
            get { return _rootPassword; }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute()]
    public class AddVdsActionParameters : VdsOperationActionParameters
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly VdsFencingOptions _vdsFencingOptions;

        /// <summary>
        /// The fencing options object is stored as given and may be null.
        /// </summary>
        public AddVdsActionParameters(VdsStatic vdsStatic, string rootPassword, VdsFencingOptions vdsFencingOptions)
            : base(vdsStatic, rootPassword)
        {
            _vdsFencingOptions = vdsFencingOptions;

        }

        /// <summary>
        /// Set after construction rather than through the constructor; false until set.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AddPending
        {
            get;
            set;
        }

        public VdsFencingOptions VdsFencingOptions
        {
            get { return _vdsFencingOptions; }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute()]
    public class MaintananceNumberOfVdssParameters : VdcActionParametersBase
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        private IEnumerable<int> _vdsIdList;

        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly bool _isInternal;

        /// <summary>
        /// The sequence is stored as passed, neither copied nor enumerated, so a lazy sequence is
        /// evaluated only when a reader enumerates it.
        /// </summary>
        public MaintananceNumberOfVdssParameters(IEnumerable<int> vdsIdList, bool isInternal)
        {
            _vdsIdList = vdsIdList;
            _isInternal = isInternal;
        }

        public IEnumerable<int> VdsIdList
        {
            get { return _vdsIdList; }
            set { _vdsIdList = value; }
        }

        public bool IsInternal
        {
            get { return _isInternal; }
        }
    }

    public class MaintananceVdsParameters : VdsActionParameters
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        private IEnumerable<int> _vdsIdList;

        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly bool _isInternal;

        /// <summary>
        /// Takes one host id; VdsIdList stays null until it is set.
        /// </summary>
        public MaintananceVdsParameters(int vdsId, bool isInternal)
            : base(vdsId)
        {
            _isInternal = isInternal;
        }

        public IEnumerable<int> VdsIdList
        {
            get { return _vdsIdList; }
            set { _vdsIdList = value; }
        }

        public bool IsInternal
        {
            get { return _isInternal; }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute()]
    public class UpdateVdsActionParameters : VdsOperationActionParameters
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly bool _installVds;

        [System.Runtime.Serialization.DataMemberAttribute()]
        private readonly VdsFencingOptions _vdsFencingOptions;


        /// <summary>
        /// installVds is fixed at construction, while IsReinstallOrUpgrade and oVirtIsoFile are set
        /// afterwards.
        /// </summary>
        public UpdateVdsActionParameters(VdsStatic vdsStatic, string rootPassword, bool installVds, VdsFencingOptions vdsFencingOptions)
            : base(vdsStatic, rootPassword)
        {
            _installVds = installVds;
            _vdsFencingOptions = vdsFencingOptions;
        }

        public bool InstallVds
        {
            get { return _installVds; }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsReinstallOrUpgrade
        {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string oVirtIsoFile
        {
            get;
            set;
        }

        public VdsFencingOptions VdsFencingOptions
        {
            get { return _vdsFencingOptions; }
        }
    }


    [System.Runtime.Serialization.DataContractAttribute()]
    public class InstallVdsParameters : VdsActionParameters
    {
        /// <summary>
        /// The password is fixed at construction; the reinstall flag and ISO file name are set
        /// afterwards.
        /// </summary>
        public InstallVdsParameters(int vdsId, string password)
            : base(vdsId)
        {
            RootPassword = password;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RootPassword
        {
            get;
            private set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsReinstallOrUpgrade
        {
            get;
            set;
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string oVirtIsoFile
        {
            get;
            set;
        }
    }

    /// <summary>
    /// parameters use for approve operation, this parameters class should not be used anywhere else. 
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ApproveVdsParameters : InstallVdsParameters
    {
        /// <summary>
        /// Passes an empty string, not null, as the root password.
        /// </summary>
        public ApproveVdsParameters(int vdsId)
            : base(vdsId, String.Empty)
        {
        }
    }


    [System.Runtime.Serialization.DataContractAttribute()]
    public class VdsClusterParameters : VdsActionParameters
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int VdsGroupId
        {
            get;
            private set;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<Interface> Interfaces { get; private set; }

        /// <summary>
        /// The interface list is stored as given, so the caller's later changes to that list show
        /// through Interfaces.
        /// </summary>
        public VdsClusterParameters(int vdsId, int vdsGroupId, List<Interface> interfaces)
            : base(vdsId)
        {
            VdsGroupId = vdsGroupId;
            Interfaces = interfaces;
        }
    }
}
