/*
 * Builds the select command for dbo.GetVmTagsByVmIdAndAdElementId, keyed by an AD element id and a
 * VM id, and maps those two parameter names back to property names.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class GetVmTagsByVmIdAndAdElementIdSelectionFactory : ISelectionFactory<GetVmadsByVmIdAndAdElementIdIdentity>, IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<GetVmadsByVmIdAndAdElementIdIdentity> Members
        /// <summary>
        /// Both Guids are always added, with no null or empty check. The identity's ad_id and Vm_id
        /// properties feed the ad_id and vm_id parameters.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, GetVmadsByVmIdAndAdElementIdIdentity GetVmadsByVmIdAndAdElementIdIdentity)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.GetVmTagsByVmIdAndAdElementId");
            db.AddInParameter(command, "ad_id", DbType.Guid, GetVmadsByVmIdAndAdElementIdIdentity.ad_id);
            db.AddInParameter(command, "vm_id", DbType.Guid, GetVmadsByVmIdAndAdElementIdIdentity.Vm_id);
            return command; 
        }
        #endregion

        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Only ad_id and vm_id map, each to an identical name. Any other name throws
        /// ArgumentException naming the rejected parameter.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "ad_id": return "ad_id";
                case "vm_id": return "vm_id";
                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
