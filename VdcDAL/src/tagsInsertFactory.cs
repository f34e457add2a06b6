using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;
using VdcCommon;
using System.Globalization;

namespace VdcDAL
{
/// <summary>
/// A factory class to insert tags in the database.
/// NOTE: Changes to this file may be overwritten.
/// </summary>
internal class tagsInsertFactory : IInsertFactory<tags>, IDbToBusinessEntityNameMapper
{

    #region IInsertFactory<tags> Members

    /// <summary>
    /// Construct a DB command that could be used to add a new tags.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="tags">The tags to insert.</param>
    /// <returns>A DbCommand object.</returns>
    public DbCommand ConstructInsertCommand(Database db, tags tags)
    {
        DbCommand command = db.GetStoredProcCommand("dbo.Inserttags");
        // tag_id is an output parameter of size 4 that the procedure fills with the new key.
        db.AddOutParameter(command, "tag_id", DbType.Int32, 4);
        if (tags.description != null)
        {
            db.AddInParameter(command, "description", DbType.String, tags.description);
        }
        if (tags.tag_name != null)
        {
            db.AddInParameter(command, "tag_name", DbType.String, tags.tag_name);
        }
        // Null optional fields are omitted so the procedure's defaults apply; type is always sent.
        if (tags.parent_id != null)
        {
            db.AddInParameter(command, "parent_id", DbType.Int32, tags.parent_id);
        }
        if (tags.IsReadonly != null)
        {
            db.AddInParameter(command, "readonly", DbType.Boolean, tags.IsReadonly);
        }
        db.AddInParameter(command, "type", DbType.Int32, tags.type);
        return command;
    }

    /// <summary>
    /// After execution of insert command this function 
    /// will be called to update new ID generated in the database
    /// into tags object.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="command">The DB insert command.</param>
    /// <param name="tags">The newly added tags.</param>
    public void SetNewID(Database db, DbCommand command, tags tags)
    {
        // Cast to int throws if the procedure leaves the output as DBNull.
        int id = (int)db.GetParameterValue(command, "tag_id");
        tags.tag_id = id;
    }

    /// <summary>
    /// Maps a DB parameter into a corresponding property name of the tags business entity.
    /// </summary>
    /// <param name="dbParameter">Name of the DB parameter to map.</param>
    /// <returns>The mapped property name for the DB parameter.</returns>
    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
        string mappedBEName;
        switch (dbParameter)
        {
            case "description":
                {
                    mappedBEName = "description";
                    break;
                }
            case "tag_name":
                {
                    mappedBEName = "tag_name";
                    break;
                }
            case "tag_id":
                {
                    mappedBEName = "tag_id";
                    break;
                }
            case "type":
                {
                    mappedBEName = "type";
                    break;
                }

            default:
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
                }
        }

        return mappedBEName;
    }

    #endregion
}
}
