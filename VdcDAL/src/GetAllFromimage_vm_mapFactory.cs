using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing GetAllFromimage_vm_map stored procedure's cursor
    /// </summary>
    internal class GetAllFromimage_vm_mapFactory : IDomainObjectFactory<image_vm_map>
    {
        #region IDomainObjectFactory Members

        /// <summary>
        /// Fills the business entity with data from the specified row of the IDataReader
        /// </summary>
        /// <param name="reader">Row of data</param>
        public image_vm_map Construct(IDataReader reader)
        {
            // Columns that are NULL leave the property at its default; a NULL active stays false.
            image_vm_map businessEntity = new image_vm_map();
            int ordinal;

            ordinal = reader.GetOrdinal("active");
            if (!reader.IsDBNull(ordinal))
            {
                if (!reader.IsDBNull(ordinal))
                {
                    businessEntity.active = reader.GetBoolean(ordinal);
                }
            }


            ordinal = reader.GetOrdinal("image_id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.image_id = reader.GetGuid(ordinal);
            }


            ordinal = reader.GetOrdinal("vm_id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.vm_id = reader.GetGuid(ordinal);
            }

            return businessEntity;
        }

        #endregion
    }
// END class GetAllFromimage_vm_mapFactory
}
