/*
 * Builds the delete command that removes a storage_domain_dynamic row by its Guid id and maps that
 * one parameter name back for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factories

    // Delete
    internal class storage_domain_dynamicDeleteFactory : IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        #region IDeleteFactory<System.Guid> Members
        /// <summary>
        /// Only the key is needed, so the caller passes the bare Guid rather than an identity
        /// object.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Guid id)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Deletestorage_domain_dynamic");
            db.AddInParameter(cmd, "id", DbType.Guid, id);
            return cmd;
        }
        #endregion
        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Only id is recognised; any other name throws ArgumentException carrying that name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "id":
                    return "id";
                default:
                    throw new System.ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }



    #endregion
}
