/*
 * Reads the size data of one storage domain. The selection factory builds the stored-procedure
 * command keyed by the domain's Guid id and maps that name back for error reporting. The row
 * factory copies id, available_disk_size and used_disk_size from the current reader row.
 */
using System.Data;

using VdcDAL;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Getstorage_domain_dynamicByidSelectionFactory
    internal class Getstorage_domain_dynamicByidSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {

        public System.Data.Common.DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, System.Guid id)
        {
            System.Data.Common.DbCommand cmd = db.GetStoredProcCommand("dbo.Getstorage_domain_dynamicByid");
            db.AddInParameter(cmd, "id", DbType.Guid, id);

            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only id maps back; any other database parameter name raises an ArgumentException
            // that names it.
            if (dbParameter == "id")
                return "id";
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
    #endregion

    #region Getstorage_domain_dynamicByidFactory
    internal class Getstorage_domain_dynamicByidFactory : IDomainObjectFactory<storage_domain_dynamic>
    {
        public storage_domain_dynamic Construct(IDataReader reader)
        {
            storage_domain_dynamic storage_domain_dynamic = new storage_domain_dynamic();
            // Both size columns are read with GetInt32, so they must come back as 32-bit integers,
            // and a NULL leaves the size at its initial value.
            int available_disk_size = reader.GetOrdinal("available_disk_size");
            if ((!reader.IsDBNull(available_disk_size)) && (!reader.IsDBNull(available_disk_size)))
                storage_domain_dynamic.available_disk_size = reader.GetInt32(available_disk_size);
            int id = reader.GetOrdinal("id");
            if (!reader.IsDBNull(id))
                storage_domain_dynamic.id = reader.GetGuid(id);
            int used_disk_size = reader.GetOrdinal("used_disk_size");
            if ((!reader.IsDBNull(used_disk_size)) && (!reader.IsDBNull(used_disk_size)))
                storage_domain_dynamic.used_disk_size = reader.GetInt32(used_disk_size);
            return storage_domain_dynamic;
        }
    #endregion
    }
}
