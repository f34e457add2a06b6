/*
 * Reads the "val" column of the current row as an Int32 and returns it, or 0 when the column is DB
 * null, so a null and a real zero look the same to the caller.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factory

    internal class GetSystemStatisticsFactory : IDomainObjectFactory<int>
    {
        public int Construct(System.Data.IDataReader reader)
        {
            int result = 0;

            int ordinalval = reader.GetOrdinal("val");
            if (!reader.IsDBNull(ordinalval))
            {
                result = reader.GetInt32(ordinalval);
            }


            return result;

        }
    }

    #endregion
}
