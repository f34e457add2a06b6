/*
 * Looks up hosts by the name in the parameters and returns only the first of them.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;



namespace VdcBLL
{
    internal class GetVdsByNameQuery : QueriesCommandBase
    {

        internal GetVdsByNameQuery(VdcCommon.VdcQueries.GetVdsByNameParameters parameters) : base(parameters)
        {

        }

        protected override void ExecuteQueryCommand()
        {
            System.Collections.Generic.List<VdcDAL.VDS> vdss = VdcDAL.DbBroker.DbFacade.Instance.GetVdsByName(((VdcCommon.VdcQueries.GetVdsByNameParameters)(Parameters)).Name);
            // With no match, the return value is not set here at all.
            if (vdss.Count > 0)
            {
                QueryReturnValue.ReturnValue = vdss[0];
            }
        }
    }
}
