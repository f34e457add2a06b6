/*
 * Builds the command for a stored procedure that takes no parameters. The NullableIdentity
 * argument is accepted to fit ISelectionFactory and is then ignored.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    internal class GetAllFromevent_subscriber_notification_methodsSelectionFactory : ISelectionFactory<NullableIdentity>
    {
        public GetAllFromevent_subscriber_notification_methodsSelectionFactory()
        {
        }
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.GetAllFromevent_subscriber_notification_methods");
            return command;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // With no parameters to map, every name is rejected: any input throws
            // ArgumentException, which carries the resource message and gives the name as the
            // parameter.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
