using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class tags_vm_pool_mapInsertFactory : IInsertFactory<tags_vm_pool_map>
    {
        /// <summary>
        /// Constructs the insert command.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="tags_vm_pool_map">The tags_vm_pool_map to persist.</param>
        /// <returns>A DbCommand containig the sql command for inserting the tags_vm_pool_map.</returns>
        public DbCommand ConstructInsertCommand(Database db, tags_vm_pool_map tags_vm_pool_map)
        {
            //call GetStoredProcCommand with the name of the stored procedure
            DbCommand insertCommand = db.GetStoredProcCommand("dbo.Inserttags_vm_pool_map");

            //add parameters to stored procedure. Enterprise Library will check the type.
            //if the actual parameter type is incompatible the EL library will raise an exception.
            db.AddInParameter(insertCommand, "tag_id", DbType.Int32, tags_vm_pool_map.tag_id);
            db.AddInParameter(insertCommand, "vm_pool_id", DbType.Int32, tags_vm_pool_map.vm_pool_id);

            return insertCommand;
        }

        /// <summary>
        /// Left empty because the row is identified by the two ids supplied and no new id is read
        /// back.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, tags_vm_pool_map tags_vm_pool_map)
        {
        }
        //gets the db parameter name and translates it to a business entity property name. This is needed for repository exceptions.
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "tag_id":
                   return "tag_id";
                case "vm_pool_id":
                   return "vm_pool_id";

                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
             }
        }

    }
}
