/*
 * Turns an ad_groups object into the dbo.Insertad_groups stored-procedure command, and maps the
 * procedure's parameter names to property names when a database error names one.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    //InsertFactory
    internal class ad_groupsInsertFactory : IInsertFactory<ad_groups>, IDbToBusinessEntityNameMapper
    {
        #region IInsertFactory<ad_groups> Members

        public DbCommand ConstructInsertCommand(Database db, ad_groups ad_groups)
        {
            //Set parameters
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Insertad_groups");
            db.AddInParameter(dbCommand, "id", DbType.Guid, ad_groups.id);
            // A null name adds no parameter at all, so the procedure's own default for it applies.
            if (ad_groups.name != null)
            {
                db.AddInParameter(dbCommand, "name", DbType.String, ad_groups.name);
            }
            db.AddInParameter(dbCommand, "status", DbType.Int32, (int)ad_groups.status);
            db.AddInParameter(dbCommand, "domain", DbType.String, ad_groups.domain);

            return dbCommand;
        }

        /// <summary>
        /// Empty: the id is sent in by the caller, so nothing is read back from the command.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, ad_groups ad_groups)
        {
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "id":
                    return "id";
                case "name":
                    return "name";
                // Only id and name map; status, domain or any other name throws ArgumentException.
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }

}
