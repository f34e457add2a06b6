/*
 * Builds the command that calls Getstorage_poolByName with one name string, and maps its only
 * parameter, name, back to the property of the same name, throwing ArgumentException for anything
 * else.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getstorage_poolByNameSelectionFactory : ISelectionFactory<string>
    {

        public Getstorage_poolByNameSelectionFactory() : base()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, string name)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Getstorage_poolByName");
            // DbType.String binds the name as variable-length Unicode text; the value is passed on
            // without trimming or a length check.
            db.AddInParameter(cmd, "name", DbType.String, name);
            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "name":
                    return "name";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
