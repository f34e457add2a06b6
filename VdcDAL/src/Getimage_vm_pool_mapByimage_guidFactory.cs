/*
 * Turns the data reader's current row into an image_vm_pool_map. The image and VM identifiers are
 * read as Guids and the drive mapping as a string, and a NULL column leaves that field at the new
 * object's initial value.
 */
using VdcDAL.DbBroker;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;

namespace VdcDAL
{
    #region GetimageFactory
    internal class Getimage_vm_pool_mapByimage_guidFactory : IDomainObjectFactory<image_vm_pool_map>
    {
        #region Constructor
        public Getimage_vm_pool_mapByimage_guidFactory()
        {
        }
        #endregion
        #region Instance Members
        public image_vm_pool_map Construct(IDataReader reader)
        {
            image_vm_pool_map image_vm_pool_map = new image_vm_pool_map();
            int columnIndex;
            columnIndex = reader.GetOrdinal("image_guid");
            // Each column is tested for NULL before it is read, because typed getters such as
            // GetGuid cannot read a NULL value.
            if (!reader.IsDBNull(columnIndex))
            {
                image_vm_pool_map.image_guid = reader.GetGuid(columnIndex);
            }
            columnIndex = reader.GetOrdinal("internal_drive_mapping");
            if (!reader.IsDBNull(columnIndex))
            {
                image_vm_pool_map.internal_drive_mapping = reader.GetString(columnIndex);
            }
            columnIndex = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(columnIndex))
            {
                image_vm_pool_map.vm_guid = reader.GetGuid(columnIndex);
            }
            return image_vm_pool_map;
        }
        #endregion
    }
    #endregion
}
