/*
 * Builds the stored-procedure command that selects tag-to-VDS map rows by tag name, and maps the
 * tag_name parameter back to the entity property of the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class Gettags_vds_mapByTagNameSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, string tag_name)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Gettags_vds_mapByTagName");
            // The name goes as a String parameter named tag_name, the only spelling the mapper
            // below recognises.
            db.AddInParameter(dbCommand, "tag_name", DbType.String, tag_name);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {

                case "tag_name":
                    return ("tag_name");
    
            }
            // Every other name raises ArgumentException.
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
