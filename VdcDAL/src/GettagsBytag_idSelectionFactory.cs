/*
 * Builds the command that calls GettagsBytag_id with one Int32 tag id, and maps the only parameter
 * name it accepts, tag_id, back to the same property name; any other name throws ArgumentException
 * naming it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GettagsBytag_idSelectionFactory : ISelectionFactory<int>
    {

        public GettagsBytag_idSelectionFactory() : base()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, int tag_id)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GettagsBytag_id");
            // The parameter is bound by name, so tag_id must match the name the stored procedure
            // declares.
            db.AddInParameter(cmd, "tag_id", DbType.Int32, tag_id);
            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "tag_id":
                    return "tag_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
