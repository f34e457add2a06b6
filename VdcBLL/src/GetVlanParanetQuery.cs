/*
 * Finds the interface on the same host that a given VLAN interface sits on.
 */
namespace VdcBLL
{
    internal class GetVlanParanetQuery : QueriesCommandBase
    {
        internal GetVlanParanetQuery(VdcCommon.VdcQueries.GetAllChildVlanInterfacesQueryParameters parameters)
            : base(parameters)
        {
        }

        protected VdcCommon.VdcQueries.GetAllChildVlanInterfacesQueryParameters NetworkParamaters
        {
            get { return Parameters as VdcCommon.VdcQueries.GetAllChildVlanInterfacesQueryParameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            // For a non-VLAN input, the return value is left unset.
            if (NetworkParamaters.Interface.vlan_id != null)
            {
                System.Collections.Generic.List<VdcDAL.Interface> interfaces = VdcDAL.DbBroker.DbFacade.Instance.getInterfacesByVdsId(NetworkParamaters.VdsId);

                for (int i = 0; i < interfaces.Count; i++)
                {
                    // Takes the first interface whose full name equals the given name with the
                    // VLAN part stripped; the break ignores any later match.
                    if (NetworkUtils.StripVlan(NetworkParamaters.Interface.name) == interfaces[i].name)
                    {
                        QueryReturnValue.ReturnValue = interfaces[i];
                        break;
                    }
                }
            }
        }
    }
}
