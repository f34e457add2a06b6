/*
 * Supplies the command for the parameterless dbo.GetAllFromevent_audit_log_subscriber procedure
 * and a name mapper for error handling that accepts no names.
 */
using System;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class GetAllFromevent_audit_log_subscriberSelectionFactory : ISelectionFactory<NullableIdentity>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        /// <summary>
        /// The NullableIdentity argument is not read; the interface requires it.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.GetAllFromevent_audit_log_subscriber");  

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Any name throws ArgumentException, with dbParameter set as its ParamName.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
} 
