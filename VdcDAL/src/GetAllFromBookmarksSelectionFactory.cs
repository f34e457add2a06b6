/*
 * Builds a stored-procedure command that selects all bookmark rows without binding any parameters.
 * It pairs that with a name mapper that refuses every name, since the command carries no
 * parameters to map back.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Data.Common;
using System.Globalization;

namespace VdcDAL
{
    internal class GetAllFromBookmarksSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<NullableIdentity> Members

        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromBookmarks");
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Every input, null included, throws here; the second constructor argument records the
            // rejected name as the exception's parameter name.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
}
