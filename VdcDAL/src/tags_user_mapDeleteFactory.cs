/*
 * Builds the delete command for dbo.Deletetags_user_map from an identity carrying both keys,
 * tag_id as an Int32 and user_id as a Guid. It also maps the two parameter names back to property
 * names, so a validation error raised by the procedure names the right property.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class tags_user_mapDeleteFactory : IDeleteFactory<Deletetags_user_mapIdentity>, IDbToBusinessEntityNameMapper
	{
		public tags_user_mapDeleteFactory()
		{}
		public DbCommand ConstructDeleteCommand(Database db, Deletetags_user_mapIdentity deletetags_user_mapIdentity)
		{
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deletetags_user_map");
			db.AddInParameter(dbCommand, "tag_id", DbType.Int32, deletetags_user_mapIdentity.Tag_id);
			db.AddInParameter(dbCommand, "user_id", DbType.Guid, deletetags_user_mapIdentity.User_id);
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
				{
					case "tag_id":
						return "tag_id";
					case "user_id":
						return "user_id";
				}
			// Any other name throws an ArgumentException with the rejected name as ParamName.
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
