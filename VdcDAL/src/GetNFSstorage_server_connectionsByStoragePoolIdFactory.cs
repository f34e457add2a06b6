using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// Provides support for converting an <see cref="IDataReader" />
	/// row instance to an <see cref="storage_server_connections" />
	/// business entity object.
	/// </summary>
	internal class GetNFSstorage_server_connectionsByStoragePoolIdFactory : IDomainObjectFactory<storage_server_connections>
	{
        /// <summary>
        /// Constructs a instance of type <see cref="storage_server_connections" />
        /// based on the currently selected result row of a given <see cref="IDataReader" />.
        /// </summary>
        /// <param name="reader">A reader whose currently selected row should be used to construct a <see cref="storage_server_connections" />.</param>
        /// <returns>
        /// A <see cref="storage_server_connections" />.
        /// </returns>
		#region IDomainObjectFactory Members
        public storage_server_connections Construct(IDataReader reader)
		{
			// Each column is copied only when it is not DBNull, so a NULL column leaves that
			// property at the value a new instance starts with.
			storage_server_connections storage_server_connections = new storage_server_connections();

            // GetOrdinal throws if the procedure's result set lacks the column, so every column
            // read here must be returned by the procedure.
            Int32 ordinalConnection = reader.GetOrdinal("connection");
            if (!reader.IsDBNull(ordinalConnection)) 
			{ 
                storage_server_connections.connection = reader.GetString(ordinalConnection);
            }

            Int32 ordinalId = reader.GetOrdinal("id");
            if (!reader.IsDBNull(ordinalId)) 
			{ 
                storage_server_connections.id = reader.GetString(ordinalId);
            }

            Int32 ordinalIqn = reader.GetOrdinal("iqn");
            if (!reader.IsDBNull(ordinalIqn)) 
			{ 
                storage_server_connections.iqn = reader.GetString(ordinalIqn);
            }

            // The port is read as a string, so the column must hold text; GetString does not
            // convert a numeric column.
            Int32 ordinalPort = reader.GetOrdinal("port");
            if (!reader.IsDBNull(ordinalPort)) 
			{ 
                storage_server_connections.port = reader.GetString(ordinalPort);
            }

            Int32 ordinalPortal = reader.GetOrdinal("portal");
            if (!reader.IsDBNull(ordinalPortal)) 
			{ 
                storage_server_connections.portal = reader.GetString(ordinalPortal);
            }

            Int32 ordinalPassword = reader.GetOrdinal("password");
            if (!reader.IsDBNull(ordinalPassword)) 
			{ 
                storage_server_connections.password = reader.GetString(ordinalPassword);
            }

            // The stored integer is cast straight to StorageType with no range check, so a value
            // with no named member still yields that number as the enum.
            Int32 ordinalStorage_type = reader.GetOrdinal("storage_type");
            if (!reader.IsDBNull(ordinalStorage_type)) 
			{ 
                storage_server_connections.storage_type = (StorageType)reader.GetInt32(ordinalStorage_type);
            }

            Int32 ordinalUser_name = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(ordinalUser_name)) 
			{ 
                storage_server_connections.user_name = reader.GetString(ordinalUser_name);
            }

			return storage_server_connections;
		}
		#endregion
	}
}
