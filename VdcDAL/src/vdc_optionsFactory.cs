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
/// This class holds vdc_options factories implementation
/// NOTE: Changes to this file may be overwritten.
/// </summary>
internal class VdcOptionBaseFactory : IDomainObjectFactory<VdcOption>, IInsertFactory<VdcOption>, IUpdateFactory<VdcOption>,
                           IDeleteFactory<int>,
                           IDbToBusinessEntityNameMapper
{

    #region IDomainObjectFactory<VdcOption> Members
    /// <summary>
    /// Construct der the VdcOption.
    /// </summary>
    /// <returns>The VdcOption.</returns>
    public VdcOption Construct(IDataReader reader)
    {
        VdcOption vdc_option = new VdcOption();

        {
            var ordinal = reader.GetOrdinal("option_name");
            if (!reader.IsDBNull(ordinal))
                vdc_option.option_name = reader.GetString(ordinal);
        }

        {
            var ordinal = reader.GetOrdinal("option_id");
            if (!reader.IsDBNull(ordinal))
                vdc_option.option_id = reader.GetInt32(ordinal);
        }

        {
            var ordinal = reader.GetOrdinal("option_value");
            if (!reader.IsDBNull(ordinal))
                vdc_option.option_value = reader.GetString(ordinal);
        }

        {
            var ordinal = reader.GetOrdinal("version");
            // The inner null check repeats the outer one, so version is only set from a non-null
            // string.
            if (!reader.IsDBNull(ordinal))
                vdc_option.version =  reader.IsDBNull(ordinal) ? null :  reader.GetString(ordinal);
        }

        return vdc_option;
    }
    #endregion

    #region IUpdateFactory<vdc_options> Members

    /// <summary>
    /// Construct a DB command that could be used to update existing VdcOption.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="vdcOption">The VdcOption to update.</param>
    /// <returns>A DbCommand object.</returns>
    public DbCommand ConstructChangeCommand(Database db, DbCommand command, VdcOption vdcOption)
    {
        if (vdcOption.option_name != null)
            db.AddInParameter(command, "option_name", DbType.String, vdcOption.option_name);
        if (vdcOption.option_value != null)
            db.AddInParameter(command, "option_value", DbType.String, vdcOption.option_value);
        // The parameter names "option_id " and "version " carry a trailing space as written; they
        // are passed through as is.
        db.AddInParameter(command, "option_id ", DbType.Int32, vdcOption.option_id);
        db.AddInParameter(command, "version ", DbType.String, vdcOption.version);
        return command;
    }
    #endregion

    #region IInsertFactory<vdc_options> Members

    /// <summary>
    /// Construct a DB command that could be used to add a new VdcOption.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="vdcOption">The VdcOption to insert.</param>
    /// <returns>A DbCommand object.</returns>
    public DbCommand ConstructInsertCommand(Database db, VdcOption vdcOption)
    {
        DbCommand command = db.GetStoredProcCommand("dbo.InsertVdcOption");
        // Insert and update send the same parameter set and differ only in the procedure name.
        return ConstructChangeCommand(db, command, vdcOption);
    }

    /// <summary>
    /// After execution of insert command this function 
    /// will be called to update new ID generated in the database
    /// into VdcOption object.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="command">The DB insert command.</param>
    /// <param name="vdcOption">The newly added VdcOption.</param>
    public void SetNewID(Database db, DbCommand command, VdcOption vdcOption)
    {
        //NOTE: Custom code needs to be added when VdcOption is added
        // Since the VdcOption has no identity, we can not implement this function.
        return;
    }

    /// <summary>
    /// Construct a DB command that could be used to update existing VdcOption.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="vdcOption">The VdcOption to update.</param>
    /// <returns>A DbCommand object.</returns>
    public DbCommand ConstructUpdateCommand(Database db, VdcOption vdcOption)
    {
        DbCommand command = db.GetStoredProcCommand("dbo.UpdateVdcOption");
        return ConstructChangeCommand(db, command, vdcOption);
    }

    /// <summary>
    /// Construct a DB command that could be used to delete an existing VdcOption.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="option_id">The VdcOption to delete.</param>
    /// <returns>A DbCommand object.</returns>
    public DbCommand ConstructDeleteCommand(Database db, int option_id)
    {
        DbCommand command = db.GetStoredProcCommand("dbo.DeleteVdcOption");
        db.AddInParameter(command, "option_id", DbType.Int32, option_id);
        return command;
    }

    #endregion

    #region IDbToBusinessEntityNameMapper Members

    /// <summary>
    /// Maps a DB parameter into a corresponding property name of the VdcOption business entity.
    /// </summary>
    /// <param name="dbParameter">Name of the DB parameter to map.</param>
    /// <returns>The mapped property name for the DB parameter.</returns>
    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
        string mappedBEName;
        switch (dbParameter)
        {
            case "option_name":
            {
                mappedBEName = "option_name";
                break;
            }
            case "option_value":
            {
                mappedBEName = "option_value";
                break;
            }

            case "option_id":
            {
                mappedBEName = "option_id";
                break;
            }
            case "version":
            {
                    mappedBEName = "version";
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

/// <summary>
/// This class hold all classes that may be requested by the user
/// </summary>
internal class GetAllFromVdcOptionFactory : VdcOptionBaseFactory
{
}

/// <summary>
/// A factory class to retrieve a single VdcOption by the identifier.
/// </summary>
internal class GetVdcOptionByIdFactory : VdcOptionBaseFactory
{
}

/// <summary>
/// A factory class to retrieve VdcOption by the name.
/// </summary>
internal class GetVdcOptionByNameFactory : VdcOptionBaseFactory
{
}

/// <summary>
/// A factory class to insert VdcOption into the database.
/// </summary>
internal class VdcOptionInsertFactory : VdcOptionBaseFactory
{
}

/// <summary>
/// A factory class to update existing VdcOption in the database.
/// </summary>
internal class VdcOptionUpdateFactory : VdcOptionBaseFactory
{
}

/// <summary>
/// A factory class to delete existing VdcOption from the database.
/// </summary>
internal class VdcOptionDeleteFactory : VdcOptionBaseFactory
{
}
}
