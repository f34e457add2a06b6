/*
 * Prepares the dbo.Getinterface_viewByvds_id stored procedure command, adding vds_id as an Int32
 * input, and maps the name vds_id to the property of the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getinterface_viewByvds_idSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
    {
           #region ISelectionFactory<int> Members

        public DbCommand ConstructSelectCommand(Database db, int vds_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getinterface_viewByvds_id");
            // vds_id is passed as DbType.Int32, so any int value is sent without conversion.
            db.AddInParameter(dbCommand, "vds_id", DbType.Int32, vds_id);
            return dbCommand;
        }
         #endregion

        #region IDbToBusinessEntityNameMapper Members
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vds_id": return "vds_id";
                // Any name but vds_id is refused with an ArgumentException.
                default: throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion

    }
}
