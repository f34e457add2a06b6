/*
 * Returns every host group from the database as the query result, with no filter applied here.
 */
namespace VdcBLL
{
    internal class GetAllVdsGroupsQuery : QueriesCommandBase
    {

        internal GetAllVdsGroupsQuery(VdcCommon.VdcQueries.VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = VdcDAL.DbBroker.DbFacade.Instance.GetAllVDSGroups();
        }
    }
}
