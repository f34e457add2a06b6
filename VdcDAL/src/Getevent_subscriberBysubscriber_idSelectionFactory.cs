/*
 * Builds the dbo.Getevent_subscriberBysubscriber_id command with a single Guid parameter holding
 * the subscriber id. It also maps that parameter name back to a property name for error reporting.
 */
namespace VdcDAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using VdcDAL.DbBroker.Generic;

    internal class Getevent_subscriberBysubscriber_idSelectionFactory : ISelectionFactory<Guid>
    {
        #region ISelectionFactory<Guid> Members

        public DbCommand ConstructSelectCommand(Database db, Guid subscriberId)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Getevent_subscriberBysubscriber_id");


            // The C# argument is named subscriberId, but the database parameter is subscriber_id,
            // and that name is what the mapper below must recognise.
            db.AddInParameter(cmd, "subscriber_id", DbType.Guid, subscriberId);

            return cmd;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Maps only "subscriber_id", to itself. Any other name, null included, throws
            // ArgumentException with dbParameter as the parameter name.
            switch (dbParameter)
            {
                case "subscriber_id":
                    return "subscriber_id";

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
                        dbParameter);
            }
        }

        #endregion

    }
}
