/*
 * Returns the host group whose id equals the VdsId field of the parameters, using the same group
 * lookup as the group-id query.
 */
namespace VdcBLL
{
    internal class GetVdsGroupByIdQuery : QueriesCommandBase
    {
        internal GetVdsGroupByIdQuery(VdcCommon.VdcQueries.GetVdsGroupByIdParameters parameters) :
            base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = VdcDAL.DbBroker.DbFacade.Instance.GetVDSGroupsByGroupId(((VdcCommon.VdcQueries.GetVdsGroupByIdParameters)(Parameters)).VdsId);
        }
    }
}
