/*
 * Lists the VLAN interfaces on a host that belong to a given non-VLAN interface.
 */
namespace VdcBLL
{
    internal class GetAllChildVlanInterfacesQuery : QueriesCommandBase
    {
        internal GetAllChildVlanInterfacesQuery(VdcCommon.VdcQueries.GetAllChildVlanInterfacesQueryParameters parameters)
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
            // When the given interface is itself a VLAN, the query returns an empty list rather
            // than null.
            if (NetworkParamaters.Interface.vlan_id == null)
            {
                System.Collections.Generic.List<VdcDAL.Interface> interfaces = VdcDAL.DbBroker.DbFacade.Instance.getInterfacesByVdsId(NetworkParamaters.VdsId);

                for (int i = 0; i < interfaces.Count; i++)
                {
                    if (interfaces[i].vlan_id != null)
                    {
                        // An interface matches when it has a VLAN id and its name, with the VLAN
                        // part removed by NetworkUtils.StripVlan, equals the given interface's
                        // name exactly.
                        if (NetworkParamaters.Interface.name == NetworkUtils.StripVlan(interfaces[i].name))
                        {
                            vlanInterfaces.Add(interfaces[i]);
                        }
                    }
                }
            }

            // Always set, so callers get an empty list when nothing matches.
            QueryReturnValue.ReturnValue = vlanInterfaces;
        }
    }
}
