/*
 * Answers a query for one cluster by name. ExecuteQueryCommand casts the parameters to read the
 * name and stores the lookup result directly, so a missing match is passed on as the lookup
 * returns it.
 */
using System.Data.SqlClient;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetVdsGroupByNameQuery : QueriesCommandBase
    {
        internal GetVdsGroupByNameQuery(VdcCommon.VdcQueries.GetVdsGroupByNameParameters parameters) : base(parameters)
        {
        }


        protected override void ExecuteQueryCommand()
        {
            // Returns the cluster with this name, as the database gives it.
            QueryReturnValue.ReturnValue = VdcDAL.DbBroker.DbFacade.Instance.GetVdsGroupByGroupName(((VdcCommon.VdcQueries.GetVdsGroupByNameParameters)(Parameters)).Name);
        }

    }
}
