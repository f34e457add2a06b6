using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing GetRolsByid stored procedure's cursor
    /// </summary>
    internal class GetRolsByidFactory : IDomainObjectFactory<roles>
    {
        #region IDomainObjectFactory Members

        /// <summary>
        /// Fills the business entity with data from the specified row of the IDataReader
        /// </summary>
        /// <param name="reader">Row of data</param>
        public roles Construct(IDataReader reader)
        {
            // Maps one row of the GetRolsByid result; each property is set only when its column is
            // not NULL, otherwise the default stays.
            roles businessEntity = new roles();
            int ordinal;

            ordinal = reader.GetOrdinal("description");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.description = reader.GetString(ordinal);
            }


            ordinal = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.id = reader.GetGuid(ordinal);
            }


            ordinal = reader.GetOrdinal("name");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.name = reader.GetString(ordinal);
            }


            // A NULL is_readonly leaves the flag at false.
            ordinal = reader.GetOrdinal("is_readonly");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.is_readonly = reader.GetBoolean(ordinal);
            }

            return businessEntity;
        }

        #endregion
    }
// END class GetRolsByidFactory
}
