/*
 * Builds the dbo.GetTagVmByTagIdAndByvmId command from a composite identity, adding its Tag_id and
 * Vm_id as the two input parameters, and maps those parameter names back for error reporting.
 */
using System;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class GetTagVmByTagIdAndByvmIdSelectionFactory : ISelectionFactory<GetTagVmByTagIdAndByvmIdIdentity>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, GetTagVmByTagIdAndByvmIdIdentity getTagVmByTagIdAndByvmIdIdentity)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.GetTagVmByTagIdAndByvmId");  
            // DbType.Int32 for tag_id and DbType.Guid for vm_id set how each value is sent; the
            // names must equal the procedure's parameters.
            db.AddInParameter(cmd, "tag_id", DbType.Int32, getTagVmByTagIdAndByvmIdIdentity.Tag_id);
            db.AddInParameter(cmd, "vm_id", DbType.Guid, getTagVmByTagIdAndByvmIdIdentity.Vm_id);

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only the two names added above are recognised, each returned unchanged, e.g. "vm_id"
            // gives "vm_id"; any other name throws ArgumentException.
            switch (dbParameter)
            {
                case "tag_id":
                    return "tag_id";
                case "vm_id":
                    return "vm_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
} 
