/*
 * Builds the command for the dbo.GetAllFromstateless_vm_image_map stored procedure, which takes no
 * parameters.
 */
using System;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetAllFromstateless_vm_image_mapSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<NullableIdentity> Members

        /// <summary>
        /// The identity argument is not used, so every call, whether given null or any other value,
        /// returns an equivalent parameterless command.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromstateless_vm_image_map");
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // The command has no parameters, so every name is rejected with an ArgumentException
            // that carries the name as its parameter name.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
        #endregion
    }
}
