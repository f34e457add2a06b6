/*
 * Builds the selection command for the generic repository. It calls one fixed stored procedure
 * with no parameters, so the NullableIdentity argument is never read.
 */
namespace VdcDAL
{
    using System;
    using System.Globalization;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

internal class GetAllimage_group_storage_domain_mapSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
{
#region Factory implementation
    #region IDbToBusinessEntityNameMapper Members

    public System.Data.Common.DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
    {
        DbCommand command = db.GetStoredProcCommand("dbo.GetAllFromimage_group_storage_domain_mapSelectionFactory");
        return command;
    }

    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
        // No database parameter has a matching entity property here. Every name, null included,
        // raises an ArgumentException that carries the name as its parameter name.
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);;
    }

    #endregion
#endregion
}
}
