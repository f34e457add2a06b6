/*
 * Turns the current row of a data reader into a storage_domain_static object. It copies id,
 * storage and storage_name directly, and casts two integer columns to enums. Each column is
 * located by name and skipped when null.
 */
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	 internal class Getstorage_domain_staticBystorage_typeFactory : IDomainObjectFactory<storage_domain_static>
	{
		public storage_domain_static Construct(IDataReader reader)
		{
			storage_domain_static storage_domain_static = new storage_domain_static();
			int idIndex = reader.GetOrdinal("id");
			if (!reader.IsDBNull(idIndex))
			{
				storage_domain_static.id = reader.GetGuid(idIndex);
			}
			int storageIndex = reader.GetOrdinal("storage");
			if (!reader.IsDBNull(storageIndex))
			{
				storage_domain_static.storage = reader.GetString(storageIndex);
			}
			int storage_nameIndex = reader.GetOrdinal("storage_name");
			if (!reader.IsDBNull(storage_nameIndex))
			{
				storage_domain_static.storage_name = reader.GetString(storage_nameIndex);
			}
			// Column and property names cross over here. The storage_type column fills
			// storage_domain_type as a StorageDomainType, and the storage_pool_type column fills
			// storage_type as a StorageType. Neither cast checks for defined members.
			int storage_typeIndex = reader.GetOrdinal("storage_type");
			if (!reader.IsDBNull(storage_typeIndex))
			{
				storage_domain_static.storage_domain_type = (StorageDomainType)(reader.GetInt32(storage_typeIndex));
			}
			int storage_pool_typeIndex = reader.GetOrdinal("storage_pool_type");
			if (!reader.IsDBNull(storage_pool_typeIndex))
			{
				storage_domain_static.storage_type = (StorageType)(reader.GetInt32(storage_pool_typeIndex));
			}
			return storage_domain_static;
		}
	}
}
