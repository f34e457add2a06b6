/*
 * Returns the server's local time zone as a pair of its Id and DisplayName from
 * TimeZoneInfo.Local; the parameters are not read.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;


namespace VdcBLL
{
    internal class GetDefualtTimeZoneQuery : QueriesCommandBase
    {
        internal GetDefualtTimeZoneQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            var item = TimeZoneInfo.Local;
            QueryReturnValue.ReturnValue = new KeyValuePair<string, string>(item.Id, item.DisplayName);
        }
    }
}
