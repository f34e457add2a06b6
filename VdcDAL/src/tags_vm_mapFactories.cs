using System;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;

namespace VdcDAL
{
    #region SelectionFactory
    /// <summary>
    /// Looks up tag to VM map rows by tag name. A null tag_name is passed through to AddInParameter
    /// as it is.
    /// </summary>
    internal class Gettags_vm_mapByTagNameSelectionFactory
        : ISelectionFactory<System.String>, IDbToBusinessEntityNameMapper
    {
        #region Constructor
        public Gettags_vm_mapByTagNameSelectionFactory()
        {
        }
        #endregion
        #region Instance Methods
        public DbCommand ConstructSelectCommand(Database db,
                                                System.String tag_name)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Gettags_vm_mapByTagName");
            db.AddInParameter(command, "tag_name", DbType.String, tag_name);

            return command;
        }
        /// <summary>
        /// This method provides to functionality mapping between stored procedure parameters
        /// to business logic object's property names. Note that the HandleSqlException method
        /// uses them to bring a friendlier message to user interface.
        /// </summary>
        /// <param name="dbParameter">An internal property name provided by stored procedure
        /// parameter.</param>
        /// <returns>A business logic entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "tag_name":
                    return "tag_name";
                default:
                    throw new ArgumentException(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                      GenericResources.InvalidParameterName),
                                      dbParameter);
            }
        }
        #endregion
    }

    /// <summary>
    /// The procedure name GetnVmTagsByAdElementId and the parameter ad_id must match the database
    /// exactly.
    /// </summary>
    internal class Gettags_vm_mapByAdElementIdSelectionFactory
        : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        #region Constructor
        public Gettags_vm_mapByAdElementIdSelectionFactory()
        {
        }
        #endregion
        #region Instance Methods
        public DbCommand ConstructSelectCommand(Database db,
                                                System.Guid id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.GetnVmTagsByAdElementId");
            db.AddInParameter(command, "ad_id", DbType.Guid, id);

            return command;
        }
        /// <summary>
        /// This method provides to functionality mapping between stored procedure parameters
        /// to business logic object's property names. Note that the HandleSqlException method
        /// uses them to bring a friendlier message to user interface.
        /// </summary>
        /// <param name="dbParameter">An internal property name provided by stored procedure
        /// parameter.</param>
        /// <returns>A business logic entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {


                case "ad_id":
                    return "ad_id";
                default:
                    throw new ArgumentException(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                      GenericResources.InvalidParameterName),
                                      dbParameter);
            }
        }
        #endregion
    }

    /// <summary>
    /// This is a selection factory that runs a remove procedure. Whatever it deletes happens when
    /// the select command runs.
    /// </summary>
    internal class RemoveAllTags_vm_mapByVmIdSelectionFactory
        : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        #region Constructor
        public RemoveAllTags_vm_mapByVmIdSelectionFactory()
        {
        }
        #endregion
        #region Instance Methods
        public DbCommand ConstructSelectCommand(Database db,
                                                System.Guid id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.RemoveAllVmTagsByVmId");
            // The parameter is named vm_id, and the mapper below accepts only that name.
            db.AddInParameter(command, "vm_id", DbType.Guid, id);

            return command;
        }
        /// <summary>
        /// This method provides to functionality mapping between stored procedure parameters
        /// to business logic object's property names. Note that the HandleSqlException method
        /// uses them to bring a friendlier message to user interface.
        /// </summary>
        /// <param name="dbParameter">An internal property name provided by stored procedure
        /// parameter.</param>
        /// <returns>A business logic entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {


                case "vm_id":
                    return "vm_id";
                default:
                    throw new ArgumentException(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                      GenericResources.InvalidParameterName),
                                      dbParameter);
            }
        }
        #endregion
    }

    #endregion

    #region DomainObjectFactory
    /// <summary>
    /// Builds a tags_vm_map row. tag_id, vm_id and DefaultDisplayType must all be present as
    /// columns, although each one may be NULL.
    /// </summary>
    internal class Gettags_vm_mapByTagNameFactory : IDomainObjectFactory<tags_vm_map>
    {
        #region Constructor
        public Gettags_vm_mapByTagNameFactory()
        {
        }
        #endregion
        #region Instance Members
        public tags_vm_map Construct(IDataReader reader)
        {
            tags_vm_map tags_vm_map = new tags_vm_map();
            int columnIndex;
            columnIndex = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(columnIndex))
            {
                tags_vm_map.tag_id = reader.GetInt32(columnIndex);
            }
            columnIndex = reader.GetOrdinal("vm_id");
            if (!reader.IsDBNull(columnIndex))
            {
                tags_vm_map.vm_id = reader.GetGuid(columnIndex);
            }
            // DefaultDisplayType is read as Int32, so the column must hold an int and not another
            // numeric type.
            columnIndex = reader.GetOrdinal("DefaultDisplayType");
            if (!reader.IsDBNull(columnIndex))
            {
                tags_vm_map.DefaultDisplayType = reader.GetInt32(columnIndex);
            }
            return tags_vm_map;
        }
        #endregion
    }
    #endregion
}
