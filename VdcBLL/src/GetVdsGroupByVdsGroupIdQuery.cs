/*
 * Returns the host group for the VdsGroupId in the parameters through GetVDSGroupsByGroupId,
 * passing on whatever that lookup returns.
 */
namespace VdcBLL
{
    internal class GetVdsGroupByVdsGroupIdQuery : QueriesCommandBase
    {
        internal GetVdsGroupByVdsGroupIdQuery(VdcCommon.VdcQueries.GetVdsGroupByVdsGroupIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = VdcDAL.DbBroker.DbFacade.Instance.GetVDSGroupsByGroupId(((VdcCommon.VdcQueries.GetVdsGroupByVdsGroupIdParameters)(Parameters)).VdsGroupId);
        }
    }
}
