using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class tags_user_group_mapDeleteFactory : IDeleteFactory<Deletetags_user_group_mapIdentity>
    {
        /// <summary>
        /// Constructs the delete command.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="deletetags_user_group_mapIdentity">The entity identity.</param>
        /// <returns></returns>
        public DbCommand ConstructDeleteCommand(Database db, Deletetags_user_group_mapIdentity deletetags_user_group_mapIdentity)
        {
            //call GetStoredProcCommand with the name of the stored procedure
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.Deletetags_user_group_map");

            //add parameters to stored procedure. Enterprise Library will check the type.
            //if the actual parameter type is incompatible the EL library will raise an exception.
            db.AddInParameter(selectCommand, "group_id", DbType.Guid, deletetags_user_group_mapIdentity.Group_id);
            // tag_id is an Int32, while group_id is a Guid.
            db.AddInParameter(selectCommand, "tag_id", DbType.Int32, deletetags_user_group_mapIdentity.Tag_id);
            return selectCommand;
        }

        //gets the db parameter name and translates it to a business entity property name. This is needed for repository exceptions.
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "group_id":
                    return "group_id";
                case "tag_id":
                    return "tag_id";

                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
             }
        }

    }
}
