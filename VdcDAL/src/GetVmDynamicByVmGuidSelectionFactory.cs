/*
 * Supplies the command that fetches VmDynamic data for one VM: dbo.GetVmDynamicByVmGuid, with the
 * GUID bound as its vm_guid input parameter. The name mapper recognises only that parameter name
 * and returns it unchanged. It throws ArgumentException for any other name, so only an error
 * message naming vm_guid maps to a property.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class GetVmDynamicByVmGuidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
    #region ISelectionFactory Members

        public System.Data.Common.DbCommand ConstructSelectCommand(Database db, Guid vm_guid)
        {
            System.Data.Common.DbCommand dbc = db.GetStoredProcCommand("dbo.GetVmDynamicByVmGuid");
            db.AddInParameter(dbc, "vm_guid", System.Data.DbType.Guid, vm_guid);
    
            return dbc;
        }

    #endregion

    #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vm_guid":
                    return "vm_guid";
            }
            throw new ArgumentException(String.Format(
                        CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
        }

    #endregion
    }
}
