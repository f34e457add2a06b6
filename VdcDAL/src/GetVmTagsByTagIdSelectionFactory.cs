using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for GetVmTagsByTagId identity.
    /// </summary>
    internal class GetVmTagsByTagIdSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for GetVmTagsByTagId identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="tag_ids">a business object <see cref="string" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in tag_ids.</returns>
        public DbCommand ConstructSelectCommand(Database db, string tag_ids)
        {
            // tag_ids is one string passed whole; how it is split into ids is left to the
            // procedure.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVmTagsByTagId");
            
            // A null tag_ids is passed to the data layer unchanged; no check is made here.
            db.AddInParameter(dbCommand, "tag_ids", DbType.String, tag_ids);
            
            return dbCommand;
        }

        /// <summary>
        /// Maps a command parameter name to a business object property name.
        /// </summary>
        /// <param name="dbParameter">a command parameter name to map.</param>
        /// <returns>a business object property name.</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                // The single mappable parameter; keep it in step with the name used in
                // AddInParameter.
                case "tag_ids":
                     return "tag_ids";
            }
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
