using System;
using VdcDAL;
using VdcDAL.DbBroker;
using System.Linq;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to query the list of server CPUs for a given version
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetAllServerCpuListQuery : QueriesCommandBase
    {
        internal GetAllServerCpuListQuery(GetAllServerCpuListParameters parameters)
            : base(parameters)
        {

        }

        /// <summary>
        /// This method is used to get the server CPU list from the CPU flags manager
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // The cast throws InvalidCastException if the caller passed a different parameter
            // type.
            QueryReturnValue.ReturnValue = CpuFlagsManagerHandler.AllServerCpuList(((GetAllServerCpuListParameters)Parameters).Version);
        }
    }
}
