using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
	/// <summary>
	/// Serves as the base class of all action parameter classes relevant to vds group operations.
	/// </summary>
    [DataContract]
    public class VdsGroupParametersBase : VdcActionParametersBase
    {
        /// <summary>
        /// Readonly; deserialization fills it directly without the constructor.
        /// </summary>
        [DataMember]
        private readonly int _vdsGroupId;

        public VdsGroupParametersBase(int vdsGroupId)
        {
            _vdsGroupId = vdsGroupId;
        }

        /// <summary>
        /// The id of the vds group
        /// </summary>
        public int VdsGroupId
        {
            get { return _vdsGroupId; }
        }
    }

    /// <summary>
    /// Serves as the parameters class of the vds group operations: Add/Update/Remove
    /// </summary>
    [DataContract]
    public class VdsGroupOperationParameters : VdsGroupParametersBase
    {
        [DataMember]
        private readonly VdcDAL.VDSGroup _vdsGroup;

        /// <summary>
        /// Reads group.ID before storing the group, so a null group throws here.
        /// </summary>
        public VdsGroupOperationParameters(VdcDAL.VDSGroup group)
            : base(group.ID)
        {
            _vdsGroup = group;
        }

        /// <summary>
        /// The vds group in the operation
        /// </summary>
        public VdcDAL.VDSGroup VdsGroup
        {
            get { return _vdsGroup; }
        }

        /// <summary>
        /// this flag is used to validate if the group was changed by the user
        /// or from a different context (e.g. data center supported version change) 
        /// </summary>
        public bool IsInternalCommand { get; set; }
    }

    /// <summary>
    /// Serves as the parameters class of the AttachNetworkToVdsGroup action
    /// </summary>
    [DataContract]
    public class AttachNetworkToVdsGroupParameter : VdsGroupOperationParameters
    {
        [DataMember]
        private readonly VdcDAL.network _network;

        public AttachNetworkToVdsGroupParameter(VdcDAL.VDSGroup group, VdcDAL.network net)
            : base(group)
        {
            _network = net;
        }

        /// <summary>
        /// The network in the operation
        /// </summary>
        public VdcDAL.network Network
        {
            get { return _network; }
        }
    }

	/// <summary>
	/// Serves as the parameters class of the DisplayNetworkToVdsGroup/RemoveDisplayNetworkFromVdsGroup actions
	/// </summary>
	[DataContract]
    public class DisplayNetworkToVdsGroupParameters : VdsGroupOperationParameters
	{
		[DataMember]
		private readonly VdcDAL.network _network;
		[DataMember]
		private readonly bool _is_display;

		/// <summary>
		/// Carries both directions of the change in one type; the flag alone picks add or remove.
		/// </summary>
		public DisplayNetworkToVdsGroupParameters(VdcDAL.VDSGroup group, VdcDAL.network net, bool is_display)
			: base(group)
		{
			_network = net;
			_is_display = is_display;
		}

		/// <summary>
		/// The network in the operation
		/// </summary>
		public VdcDAL.network Network
		{
			get { return _network; }
		}

		/// <summary>
		/// The parameter which indicates whether the network should be a display network(in case of adding)
		/// or not(in case of removing)
		/// </summary>
		public bool IsDisplay
		{
			get { return _is_display; }
		}
	}
}
