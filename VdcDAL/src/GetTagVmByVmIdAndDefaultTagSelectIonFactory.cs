/*
 * Builds a command for the dbo.GetnVmTagsByVmIdAndDefaultTag procedure with one Guid parameter,
 * vm_id, taken from the identity's Vm_id, and maps the parameter names tag_id and vm_id to
 * identically named properties.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    class GetTagVmByVmIdAndDefaultTagSelectIonFactory : ISelectionFactory<GetTagVmByByvmIdIdentity>, IDbToBusinessEntityNameMapper
    {

        public DbCommand ConstructSelectCommand(Database db, GetTagVmByByvmIdIdentity getTagVmByTagIdAndByvmIdIdentity)
        {	
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetnVmTagsByVmIdAndDefaultTag");
            db.AddInParameter(dbCommand, "vm_id", DbType.Guid, getTagVmByTagIdAndByvmIdIdentity.Vm_id);
			return dbCommand;
        }

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// Each of the two known names maps to itself; any other name, for example "vm_name",
			// reaches the throw below, with that name as the exception's ParamName.
			switch (dbParameter)
			{
				case "tag_id":
					return "tag_id";
				case "vm_id":
					return "vm_id";
			}

			throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
