using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Collections;
using System.ComponentModel;
using VdcCommon.VdcQueries;

namespace VdcDAL
{
	/// <summary>
	/// A friendly implementation of the {interface_dynamic, interface_statistics} nidification
	/// </summary>
	[Serializable, DataContract]
	public class Interface : INotifyPropertyChanged, IVdcQueryable, IRegisterQueryUpdatedData, ICloneable
	{
		/// <summary>
		/// The two parts are serialized as whole objects; most properties below pass straight
		/// through to one of them.
		/// </summary>
		[DataMember]
		private interface_dynamic _dynamic;

		[DataMember]
		private interface_statistics _statistics;

		public Interface()
			: this(new interface_dynamic(), new interface_statistics())
		{
			// The getter on the dynamic part is read once before the id check, as the comment
			// says, to make the dynamic part ready to be read.
			var ignored = _dynamic.id; // flesh out the interface_dynamic.get property

			// Only a blank id is replaced, and both parts get the same new id so they stay linked.
			if (_dynamic.id == Guid.Empty)
			{
				_dynamic.id = _statistics.id= Guid.NewGuid();
			}
		}

		/// <summary>
		/// Takes both parts as given, with no null check and no id sync; a null part makes the
		/// passthrough properties throw.
		/// </summary>
		public Interface(interface_dynamic dynamic, interface_statistics statistics)
		{
			_dynamic = dynamic;
			_statistics = statistics;
		}

		#region IVdcQueryable Members
		public object QueryableId
        {
            get { return id; }
        }

		/// <summary>
		/// "BootProtocol" and "id" are raised or set here but not listed, so they are not treated
		/// as changeable.
		/// </summary>
		private static readonly List<string> _interfaceProperties = new List<string>
        {
            "rx_rate","tx_rate",
			"rx_drop","tx_drop","type", "gateway",
			"subnet","addr","speed",
			"vlan_id","bond_type","bond_name",
			"is_bond","mac_addr","network_name",
			"name","vds_id","vds_name",
			"vm_guid","vmt_guid","vm_name",
			"IfaceStatus"
		};

        public List<string> ChangeablePropertiesList
        {
            get { return _interfaceProperties; }
        }

        #endregion
	

	#region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        #endregion



		#region Properties

		/// <summary>
		/// Gets or sets the interface_dynamic dynamic.
		/// </summary>
		/// <value>The interface_dynamic dynamic.</value>
		public interface_dynamic InterfaceDynamic
		{
			get { return _dynamic; }
			// Replacing a part raises no change notification and does not align its id with the
			// other part.
			set { _dynamic = value; }
		}

		/// <summary>
		/// Gets or sets the interface_statistics statistics
		/// </summary>
		/// <value>The interface_statistics statistics.</value>
		public interface_statistics InterfaceStatistics
		{
			get { return _statistics; }
			set { _statistics = value; }
		}

		/// <summary>
		/// Gets or sets the RxRate
		/// </summary>
		/// <value>The Rx rate.</value>
		public decimal? rx_rate
		{
			get { return _statistics.rx_rate; }
			set
			{
				_statistics.rx_rate = value;
				OnPropertyChanged(new PropertyChangedEventArgs("rx_rate"));
			}
		}

		/// <summary>
		/// Gets or sets the TxRate
		/// </summary>
		/// <value>The Tx Rate.</value>
		public decimal? tx_rate
		{
			get { return _statistics.tx_rate; }
			set
			{
				_statistics.tx_rate = value;
				OnPropertyChanged(new PropertyChangedEventArgs("tx_rate"));
			}
		}

		/// <summary>
		/// Gets or sets the Rx Drop
		/// </summary>
		/// <value>The Rx Drop.</value>
		public decimal? rx_drop
		{
			get { return _statistics.rx_drop; }
			set
			{
				_statistics.rx_drop = value;
				OnPropertyChanged(new PropertyChangedEventArgs("rx_drop"));
			}
		}

		/// <summary>
		/// Gets or sets the Tx Drop
		/// </summary>
		/// <value>The Tx Drop.</value>
		public decimal? tx_drop
		{
			get { return _statistics.tx_drop; }
			set
			{
				_statistics.tx_drop = value;
				OnPropertyChanged(new PropertyChangedEventArgs("tx_drop"));
			}
		}

		/// <summary>
		/// Gets or sets the Type
		/// </summary>
		/// <value>The type.</value>
		public int? type
		{
			get { return _dynamic.type; }
			set
			{
				_dynamic.type = value;
				OnPropertyChanged(new PropertyChangedEventArgs("type"));
			}
		}

		/// <summary>
		/// Gets the IsManagement
		/// </summary>
		/// <value>The IsManagement.</value>
		public bool IsManagement
		{
			get
			{
				// True only when the IS_MANAGEMENT bit is set in type; a null type counts as not
				// management. For example, a type with only that bit and one other bit set is
				// still management.
				return (type != null) ? ((type.Value & (int)InterfaceType.IS_MANAGEMENT) > 0) : false;
			}
		}

		/// <summary>
		/// Gets or sets the gateway
		/// </summary>
		/// <value>The gateway.</value>
		public string gateway
		{
			get { return _dynamic.gateway; }
			set
			{
				_dynamic.gateway = value;
				OnPropertyChanged(new PropertyChangedEventArgs("gateway"));
			}
		}

		/// <summary>
		/// Gets or sets the Subnet
		/// </summary>
		/// <value>The Subnet.</value>
		public string subnet
		{
			get { return _dynamic.subnet; }
			set
			{
				_dynamic.subnet = value;
				OnPropertyChanged(new PropertyChangedEventArgs("subnet"));
			}
		}

		/// <summary>
		/// Gets or sets the BootProto
		/// </summary>
		/// <value>The BootProto.</value>
		public NetworkBootProtocol BootProtocol
		{
			get { return _dynamic.BootProtocol; }
			set
			{
				_dynamic.BootProtocol = value;
				OnPropertyChanged(new PropertyChangedEventArgs("BootProtocol"));
			}
		}

		/// <summary>
		/// Gets or sets the addr
		/// </summary>
		/// <value>The addr.</value>
		public string addr
		{
			get { return _dynamic.addr; }
			set
			{
				_dynamic.addr = value;
				OnPropertyChanged(new PropertyChangedEventArgs("addr"));
			}
		}

		/// <summary>
		/// Gets or sets the Speed
		/// </summary>
		/// <value>The Speed.</value>
		public int? speed
		{
			get { return _dynamic.speed; }
			set
			{
				_dynamic.speed = value;
				OnPropertyChanged(new PropertyChangedEventArgs("speed"));
			}
		}

		/// <summary>
		/// Gets or sets the Vlan id
		/// </summary>
		/// <value>The Vlan id.</value>
		public int? vlan_id
		{
			get { return _dynamic.vlan_id; }
			set
			{
				_dynamic.vlan_id = value;
				OnPropertyChanged(new PropertyChangedEventArgs("vlan_id"));
			}
		}

		/// <summary>
		/// Gets or sets the Bond Type
		/// </summary>
		/// <value>The Bond type.</value>
		public int? bond_type
		{
			get { return _dynamic.bond_type; }
			set
			{
				_dynamic.bond_type = value;
				OnPropertyChanged(new PropertyChangedEventArgs("bond_type"));
			}
		}

		/// <summary>
		/// Gets or sets the Bond Name
		/// </summary>
		/// <value>The Bond name.</value>
		public string bond_name
		{
			get { return _dynamic.bond_name; }
			set
			{
				_dynamic.bond_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("bond_name"));
			}
		}

		/// <summary>
		/// Gets or sets the Is Bond
		/// </summary>
		/// <value>The Is Bond.</value>
		public bool? is_bond
		{
			get { return _dynamic.is_bond; }
			set
			{
				_dynamic.is_bond = value;
				OnPropertyChanged(new PropertyChangedEventArgs("is_bond"));
			}
		}

		/// <summary>
		/// Gets or sets the MAC addr
		/// </summary>
		/// <value>The MAC addr.</value>
		public string mac_addr
		{
			get { return _dynamic.mac_addr; }
			set
			{
				_dynamic.mac_addr = value;
				OnPropertyChanged(new PropertyChangedEventArgs("mac_addr"));
			}
		}

		/// <summary>
		/// Gets or sets the Network name
		/// </summary>
		/// <value>The Network name.</value>
		public string network_name
		{
			get { return _dynamic.network_name; }
			set
			{
				_dynamic.network_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("network_name"));
			}
		}

		/// <summary>
		/// Gets or sets the name
		/// </summary>
		/// <value>The name.</value>
		public string name
		{
			get { return _dynamic.name; }
			set
			{
				_dynamic.name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("name"));
			}
		}

		/// <summary>
		/// Gets or sets the vds_id
		/// </summary>
		/// <value>The vds_id.</value>
		public int? vds_id
		{
			get { return _dynamic.vds_id; }
			set
			{
				// The host id is written to both parts so the statistics row follows its
				// interface.
				_statistics.vds_id = _dynamic.vds_id = value;
				OnPropertyChanged(new PropertyChangedEventArgs("vds_id"));
			}
		}
		
		/// <summary>
		/// Gets or sets the vds_name
		/// </summary>
		/// <value>The vds_name.</value>
		public string vds_name
		{
			get { return _dynamic.vds_name; }
			set
			{
				_dynamic.vds_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("vds_name"));
			}
		}
		/// <summary>
		/// Gets or sets the vm_id
		/// </summary>
		/// <value>The vm_id.</value>
		public Guid? vm_guid
		{
			get { return _dynamic.vm_guid; }
			set
			{
				// The statistics part stores the guest id under vm_id; both are kept equal here.
				_statistics.vm_id = _dynamic.vm_guid = value;
				OnPropertyChanged(new PropertyChangedEventArgs("vm_guid"));
			}
		}
		/// <summary>
		/// Gets or sets the vmt_id
		/// </summary>
		/// <value>The vmt_id.</value>
		public Guid? vmt_guid
		{
			get { return _dynamic.vmt_guid; }
			set
			{
				_dynamic.vmt_guid = value;
				OnPropertyChanged(new PropertyChangedEventArgs("vmt_guid"));
			}
		}

		/// <summary>
		/// Gets or sets the vm_name
		/// </summary>
		/// <value>The vm_name.</value>
		public string vm_name
		{
			get { return _dynamic.vm_name; }
			set
			{
				_dynamic.vm_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("vm_name"));
			}
		}

		/// <summary>
		/// Gets or sets the id
		/// </summary>
		/// <value>The id.</value>
		public System.Guid id
		{
			get { return _dynamic.id; }
			// Keeps both parts on the same id; no change notification is raised.
			set { _statistics.id = _dynamic.id = value; }
		}

		/// <summary>
		/// Gets or sets the IfaceStatus
		/// </summary>
		/// <value>The IfaceStatus.</value>
		public InterfaceStatus IfaceStatus
		{
			get { return _statistics.IfaceStatus; }
			set
			{
				_statistics.IfaceStatus = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IfaceStatus"));
			}
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Shallow copy: the clone shares the same dynamic and statistics objects, so setting a
		/// property on the clone changes the original too.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		#endregion

    }


	/// <summary>
	/// Class used to compare two interfaces by comparing their MAC addresses
	/// </summary>
	public class InterfaceComparerByMAC : IComparer<Interface>
	{
		/// <summary>
		/// Ordinal-free, culture-sensitive string comparison of MAC addresses; a null address sorts
		/// before any other, and a null interface throws.
		/// </summary>
		public int Compare(Interface x, Interface y)
		{
			return string.Compare(x.mac_addr,y.mac_addr);
		}
	}
}
