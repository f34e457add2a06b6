/*
 * Selection factories for reading VDS rows. Each builds one stored procedure command and binds its
 * single key as an input parameter: none for all rows, or an id, type, host name, IP, unique id,
 * name or group id. Each factory is also the name mapper used when a validation error names a
 * stored procedure parameter. The only accepted name is the factory's own parameter, returned
 * unchanged; any other name raises an ArgumentException. The factories hold no fields, so an
 * instance can be created per call.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
    #region Selection Factories

    /// <summary>
    /// Stored Procedure selection factory for GetAllFromVds
    /// </summary>
    class GetAllFromVdsSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// The NullableIdentity argument is not read; the command goes back to the caller without
        /// parameters.
        /// </summary>
        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            System.Data.Common.DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromVds");
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // There are no parameters, so every name is rejected.
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// Stored Procedure selection factory for GetVdsByVdsId
    /// </summary>
    class GetVdsByVdsIdSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
    {
        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, int vds_id)
        {
            System.Data.Common.DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVdsByVdsId");
            // The id is bound as Int32 under the name vds_id, the same name the mapper below
            // accepts.
            db.AddInParameter(dbCommand, "vds_id", System.Data.DbType.Int32, vds_id);
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only "vds_id" is known, and it maps to a property of the same name. Any other name,
            // including one in different case, falls through to the ArgumentException.
            switch (dbParameter)
            {
                case "vds_id":
                    return "vds_id";
            }

            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// Stored Procedure selection factory for GetVdsByType
    /// </summary>
    class GetVdsByTypeSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
    {
        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, int vds_type)
        {
            System.Data.Common.DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVdsByType");
            // The type is bound as Int32 and passed through without being checked against any set
            // of values.
            db.AddInParameter(dbCommand, "vds_type", System.Data.DbType.Int32, vds_type);
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // A validation error naming vds_type maps to the property of the same name.
            switch (dbParameter)
            {
                case "vds_type":
                    return "vds_type";
            }

            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// Stored Procedure selection factory for GetVdsByHostName
    /// </summary>
    class GetVdsByHostSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, string hostName)
        {
            // The procedure is GetVdsByHostName, and its key is the string parameter host_name.
            System.Data.Common.DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVdsByHostName");
            db.AddInParameter(dbCommand, "host_name", System.Data.DbType.String, hostName);
            // The command is returned without being run; executing it is left to the caller.
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only host_name is accepted, matching the parameter bound above.
            switch (dbParameter)
            {
                case "host_name":
                    return "host_name";
            }

            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// Stored Procedure selection factory for GetVdsByIp
    /// </summary>
    class GetVdsByIpSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, string ip)
        {
            System.Data.Common.DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVdsByIp");
            // The address is bound as DbType.String, so it is sent as text and is not parsed here.
            db.AddInParameter(dbCommand, "ip", System.Data.DbType.String, ip);
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only "ip" maps, and it maps to itself.
            switch (dbParameter)
            {
                case "ip":
                    return "ip";
            }

            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// Stored Procedure selection factory for GetVdsByUniqueId
    /// </summary>
    class GetVdsByUniqueIdSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// The argument named ip carries the unique id; it is bound as the string parameter
        /// vds_unique_id for GetVdsByUniqueID.
        /// </summary>
        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, string ip)
        {
            System.Data.Common.DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVdsByUniqueID");
            db.AddInParameter(dbCommand, "vds_unique_id", System.Data.DbType.String, ip);
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Mapping works on the database parameter name, so only vds_unique_id is accepted and
            // the C# argument name plays no part.
            switch (dbParameter)
            {
                case "vds_unique_id":
                    return "vds_unique_id";
            }

            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// Stored Procedure selection factory for GetVdsByName
    /// </summary>
    class GetVdsByNameSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, string name)
        {
            System.Data.Common.DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVdsByName");
            // The name is bound as the string parameter vds_name.
            db.AddInParameter(dbCommand, "vds_name", System.Data.DbType.String, name);
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only vds_name maps, to a property of the same name.
            switch (dbParameter)
            {
                case "vds_name":
                    return "vds_name";
            }

            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// Stored Procedure selection factory for GetVdsWithoutMigratingVmsByVdsGroupId
    /// </summary>
    class GetVdsWithoutMigratingVmsByVdsGroupIdSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
    {
        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, int vds_group_id)
        {
            // The group id is bound as Int32 under vds_group_id; which VMs count as migrating is
            // decided by the stored procedure, not here.
            System.Data.Common.DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVdsWithoutMigratingVmsByVdsGroupId");
            db.AddInParameter(dbCommand, "vds_group_id", System.Data.DbType.Int32, vds_group_id);
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only vds_group_id maps; other names throw.
            switch (dbParameter)
            {
                case "vds_group_id":
                    return "vds_group_id";
            }

            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
    #endregion
}
