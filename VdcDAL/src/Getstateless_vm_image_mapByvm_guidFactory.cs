using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing Getstateless_vm_image_mapByvm_guid stored procedure's cursor
    /// </summary>
    internal class Getstateless_vm_image_mapByvm_guidFactory : IDomainObjectFactory<stateless_vm_image_map>
    {
        #region IDomainObjectFactory Members

        /// <summary>
        /// Fills the business entity with data from the specified row of the IDataReader
        /// </summary>
        /// <param name="reader">Row of data</param>
        public stateless_vm_image_map Construct(IDataReader reader)
        {
            // Columns that are NULL leave the property at its default value, so a NULL guid reads
            // back as Guid.Empty.
            stateless_vm_image_map businessEntity = new stateless_vm_image_map();
            int ordinal;

            // Ordinals are looked up by column name, so column order in the result set does not
            // matter, but a missing column throws IndexOutOfRangeException.
            ordinal = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.vm_guid = reader.GetGuid(ordinal);
            }


            ordinal = reader.GetOrdinal("internal_drive_mapping");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.internal_drive_mapping = reader.GetString(ordinal);
            }


            ordinal = reader.GetOrdinal("image_guid");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.image_guid = reader.GetGuid(ordinal);
            }

            return businessEntity;
        }

        #endregion
    }
// END class Getstateless_vm_image_mapByvm_guidFactory
}
