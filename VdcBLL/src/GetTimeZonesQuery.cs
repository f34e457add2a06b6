/*
 * Returns the system time zones whose Id is a key in the sysprep handler's timeZoneIndex, as a
 * dictionary from Id to DisplayName, built in order of base UTC offset.
 */
using System;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetTimeZonesQuery : QueriesCommandBase
    {
        internal GetTimeZonesQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue =
                TimeZoneInfo.GetSystemTimeZones().Where(IsSupportedBySysprep).OrderBy(a => a.BaseUtcOffset)
                .ToDictionary(k => k.Id, v => v.DisplayName);
        }

        /// <summary>
        /// Zones whose Id is not a key in timeZoneIndex are left out of the result.
        /// </summary>
        private static bool IsSupportedBySysprep(TimeZoneInfo timeZone)
        {
            return VdsBroker.VdsBroker.SysprepHandler.timeZoneIndex.ContainsKey(timeZone.Id);
        }
        
    }
}
