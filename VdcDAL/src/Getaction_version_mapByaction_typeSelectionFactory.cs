/*
 * Builds the dbo.Getaction_version_mapByaction_type command with one Int32 parameter holding the
 * action type. It also maps that parameter name back for error reporting.
 */
namespace VdcDAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using VdcDAL.DbBroker.Generic;

    internal class Getaction_version_mapByaction_typeSelectionFactory : ISelectionFactory<int>
    {
        #region ISelectionFactory<int> Members

        public DbCommand ConstructSelectCommand(Database db, int action_type)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Getaction_version_mapByaction_type");


            // action_type is sent exactly as given. Zero or a negative number is passed through,
            // because nothing here checks the value.
            db.AddInParameter(cmd, "action_type", DbType.Int32, action_type);

            return cmd;

        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only "action_type" maps. Any other name, null included, throws ArgumentException
            // with dbParameter as the parameter name.
            switch (dbParameter)
            {
                case "action_type":
                    return "action_type";

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
                        dbParameter);
            }
        }

        #endregion
    }
}
