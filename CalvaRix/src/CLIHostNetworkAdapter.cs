/*
 * Wraps one host network interface record from the data layer as a read-only object for PowerShell
 * output. Identity, addressing, bond details and traffic counters are copied once in the
 * constructor, so later property reads never touch the record again. Missing nullable values
 * become 0 or false, so callers see plain numbers. GetNetworkStatistics is the one member that
 * goes back to the host: it reloads the host's adapters by the stored parent id and finds this
 * adapter by name to return fresh counters. BondInterfaces is the only property with a setter and
 * is left for callers to fill.
 */
using System.Linq;
using System.Management.Automation;
using System.Diagnostics.Contracts;

using VdcBll = VdcFrontend.Frontend;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon;
using Microsoft.PowerShell.Commands;

namespace CalvaRix
{
    public class CLIHostNetworkAdapter : CLIObject
    {
        protected readonly string _id;
        protected VdcDAL.Interface _interface;
        protected readonly string _gateway;
        protected readonly string _subnet;
        protected readonly string _addr;

        protected readonly int _speed;
        protected readonly int _vladid;
        protected readonly int _bondType;
        protected readonly string _bondName;
        protected readonly string _macaddr;

        /// <summary>
        /// Stays null when the record has no vds_id; GetNetworkStatistics unboxes it with an int
        /// cast, so that method relies on the constructor having set it.
        /// </summary>
        protected object _parentId;

        protected readonly string _name;
        protected readonly string _network;

        protected readonly int _lineSpeed;
        protected readonly decimal _rxRate;
        protected readonly decimal _rxDropped;
        protected readonly decimal _txRate;
        protected readonly decimal _txDropped;
        protected readonly bool _isBond;
        /// <summary>
        /// Not filled by the constructor; stays null until a caller assigns BondInterfaces.
        /// </summary>
        protected string[] _bondInterfaces;

        internal CLIHostNetworkAdapter(VdcDAL.Interface iface)
        {
            if (iface.vds_id != null) _parentId = iface.vds_id.Value;

            this._interface = iface;
 
            _id = iface.id.ToString();
            _name = iface.name;
            // Both _lineSpeed and _speed are read from speed, so LineSpeed and Speed report the
            // same value; a null speed gives 0 for each.
            _lineSpeed = iface.speed ?? 0;
            _rxRate = iface.rx_rate ?? 0;
            _rxDropped = iface.rx_drop ?? 0;
            _txRate = iface.tx_rate ?? 0;
            _txDropped = iface.tx_drop ?? 0;
            // A record with no is_bond value is reported as not a bond.
            _isBond = iface.is_bond ?? false;
            _network = iface.network_name;
            _gateway = iface.gateway;
            _subnet = iface.subnet;
            _addr = iface.addr;

            _speed = iface.speed ?? 0;
            // A missing VLAN id is stored as 0, so VlanId cannot tell "no VLAN" apart from a VLAN
            // id of 0.
            _vladid = iface.vlan_id ?? 0;
            _bondType = iface.bond_type ?? 0;
            _bondName = iface.bond_name;
            _macaddr = iface.mac_addr;
        }

        public string Id
        {
            get
            {
                return _id;
            }
        }

        internal VdcDAL.Interface Interface
        {
            get
            {
                return _interface;
            }
        }

        public string Gateway
        {
            get
            {
                return _gateway;
            }
        }

        public string Subnet
        {
            get
            {
                return _subnet;
            }
        }

        public string Address
        {
            get
            {
                return _addr;
            }
        }

        public int Speed
        {
            get
            {
                return _speed;
            }
        }

        public int VlanId
        {
            get
            {
                return _vladid;
            }
        }

        public int BondType
        {
            get
            {
                return _bondType;
            }
        }

        public string BondName
        {
            get
            {
                return _bondName;
            }
        }

        public string MacAddress
        {
            get
            {
                return _macaddr;
            }
        }

        internal object ParentId
        {
            get
            {
                return _parentId;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string Network
        {
            get
            {
                return _network;
            }
        }

        public int LineSpeed
        {
            get
            {
                return _lineSpeed;
            }
        }

        public decimal TxDropped
        {
            get
            {
                return _txDropped;
            }
        }

        public bool IsBond
        {
            get
            {
                return _isBond;
            }
        }

        public string[] BondInterfaces
        {
            get
            {
                return _bondInterfaces;
            }
            set
            {
                _bondInterfaces = value;
            }
        }

        public virtual CLINetworkStatistics GetNetworkStatistics()
        {
            // Queries the host's current adapter list again and takes the first entry whose name
            // equals this adapter's name, so the counters come from the backend and not from the
            // snapshot taken in the constructor. For example, an adapter named eth0 on host 5
            // takes its counters from host 5's current eth0 entry. Names are compared with ==,
            // which is exact and case-sensitive.
            VdcDAL.Interface foundInterface = CLIHost.GetNetworkAdaptersByHostId((int)_parentId).FirstOrDefault(a => a.name == this._name);

            if (foundInterface != null)
            {
                return new CLINetworkStatistics(GetValue(foundInterface.rx_rate),
                                                GetValue(foundInterface.rx_drop),
                                                GetValue(foundInterface.tx_rate),
                                                GetValue(foundInterface.tx_drop));
            }


            // Returned when the host no longer lists an adapter with this name.
            return null;
        }

        /// <summary>
        /// Turns a missing counter into 0. For example, a null rx_drop becomes 0, while 3.5 stays
        /// 3.5.
        /// </summary>
        protected decimal GetValue(decimal? arg)
        {
            if (arg == null) { return 0; }
            return arg.Value;
        }
    }

}
