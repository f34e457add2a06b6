/*
 * Builds the delete command that removes the link between one tag and one VM, keyed by tag id and
 * VM id. It also maps those parameter names back for error reporting.
 */
using System.Data;
using System.Data.Common;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factories

    // Delete
    internal class tags_vm_mapDeleteFactory : IDeleteFactory<Deletetags_vm_mapIdentity>, IDbToBusinessEntityNameMapper
    {
        #region IDeleteFactory<Deletetags_vm_mapIdentity> Members
        /// <summary>
        /// Both key parts are always sent, tag_id as an Int32 and vm_id as a Guid, taken from the
        /// identity object.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Deletetags_vm_mapIdentity deletetags_vm_mapIdentity)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Deletetags_vm_map");
            db.AddInParameter(cmd, "tag_id", DbType.Int32, deletetags_vm_mapIdentity.Tag_id);
            db.AddInParameter(cmd, "vm_id", DbType.Guid, deletetags_vm_mapIdentity.Vm_id);
            return cmd;
        }
        #endregion
        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Any name other than tag_id or vm_id throws ArgumentException carrying that name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "tag_id":
                    return "tag_id";
                case "vm_id":
                    return "vm_id";
                default:
                    throw new System.ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
    #endregion
}
