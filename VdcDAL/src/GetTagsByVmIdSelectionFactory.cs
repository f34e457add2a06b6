/*
 * Builds the command for dbo.GetTagsByVmId from one string and maps its only parameter name,
 * "vm_ids", back to itself; any other name throws ArgumentException.
 */
using System;

using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Selection Factory

    internal class GetTagsByVmIdSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        public GetTagsByVmIdSelectionFactory()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, string vm_ids)
        {

            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetTagsByVmId");

            // The whole string is sent as one String parameter; nothing is split or checked here,
            // so its content is interpreted only by the stored procedure.
            db.AddInParameter(dbCommand, "vm_ids", System.Data.DbType.String, vm_ids);            

            return dbCommand;

        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            switch (dbParameter)
            {

                case "vm_ids": return "vm_ids";

                default: throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #endregion
}
