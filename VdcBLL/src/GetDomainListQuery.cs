/*
 * Reads the configured domain name setting, removes every space, splits it at commas and returns
 * the pieces as a list, so "a, b" yields ["a", "b"].
 */
using System.Linq;
using VdcCommon;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    internal class GetDomainListQuery : QueriesCommandBase
    {
        internal GetDomainListQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = Config.GetValue<string>(ConfigValues.DomainName).Replace(" ", "").Split(',').ToList();
        }
    }
}
