/*
 * Adapts a VM or template network interface on top of the host adapter base. The parent id becomes
 * the VM guid, or the template guid when no VM guid is set. GetNetworkStatistics reloads the
 * parent's adapters and returns fresh rates and drop counts for the adapter with this name.
 */
using System.Linq;

namespace CalvaRix
{
    public class CLIVmNetworkAdapter : CLIHostNetworkAdapter
    {
        protected readonly int _type;

        internal CLIVmNetworkAdapter(VdcDAL.Interface iface)
            : base(iface)
        {
            if (iface.vm_guid != null)
            {
                _parentId = iface.vm_guid.Value;
            }
            else if (iface.vmt_guid != null)
            {
                _parentId = iface.vmt_guid.Value;
            }
            // A null type becomes 0, which the Type property then maps through VmInterfaceType.
            _type = iface.type != null ? iface.type.Value : 0;
        }

        public string Type
        {
            get { return System.Enum.GetName(typeof(VdcDAL.VmInterfaceType), _type); }
        }

        public override CLINetworkStatistics GetNetworkStatistics()
        {
            VdcDAL.Interface ifc = CLIVm.GetVmNetworkAdaptersByVmId(new System.Guid(_parentId.ToString())).FirstOrDefault(a => a.name == _name);
            if (ifc != null)
            {
                return new CLINetworkStatistics(GetValue(ifc.rx_rate),
                                                GetValue(ifc.rx_drop),
                                                GetValue(ifc.tx_rate),
                                                GetValue(ifc.tx_drop));
            }
            // Returns null when no adapter with this name is found under the parent.
            return null;
        }
    }
}
