/*
 * Lists the other VLAN interfaces on the same host that share a base interface with a given VLAN
 * interface.
 */
namespace VdcBLL
{
    internal class GetAllSiblingVlanInterfacesQuery : QueriesCommandBase
    {
        internal GetAllSiblingVlanInterfacesQuery(VdcCommon.VdcQueries.GetAllChildVlanInterfacesQueryParameters parameters)
            : base(parameters)
        {
        }

        protected VdcCommon.VdcQueries.GetAllChildVlanInterfacesQueryParameters NetworkParamaters
        {
            get { return Parameters as VdcCommon.VdcQueries.GetAllChildVlanInterfacesQueryParameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            System.Collections.Generic.List<VdcDAL.Interface> vlanInterfaces = new System.Collections.Generic.List<VdcDAL.Interface>();
            // A non-VLAN input returns an empty list without reading the host's interfaces.
            if (NetworkParamaters.Interface.vlan_id != null)
            {
                System.Collections.Generic.List<VdcDAL.Interface> interfaces = VdcDAL.DbBroker.DbFacade.Instance.getInterfacesByVdsId(NetworkParamaters.VdsId);

                for (int i = 0; i < interfaces.Count; i++)
                {
                    if (interfaces[i].vlan_id != null)
                    {
                        // Both names go through StripVlan and must be equal, while the full names
                        // must differ, so the given interface itself is left out; matching is by
                        // name only.
                        if (NetworkParamaters.Interface.name != interfaces[i].name && NetworkUtils.StripVlan(NetworkParamaters.Interface.name) == NetworkUtils.StripVlan(interfaces[i].name))
                        {
                            vlanInterfaces.Add(interfaces[i]);
                        }
                    }
                }
            }

            // Always set, and empty when there is no sibling.
            QueryReturnValue.ReturnValue = vlanInterfaces;
        }
    }
}
