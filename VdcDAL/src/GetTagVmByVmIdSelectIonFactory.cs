/*
 * Builds a command for the dbo.GetnVmTagsByVmId procedure, binding the identity's Vm_id as a Guid
 * parameter named vm_id. It maps parameter names to properties the same way as
 * GetTagVmByVmIdAndDefaultTagSelectIonFactory.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    class GetTagVmByVmIdSelectIonFactory : ISelectionFactory<GetTagVmByByvmIdIdentity>, IDbToBusinessEntityNameMapper
    {

        public DbCommand ConstructSelectCommand(Database db, GetTagVmByByvmIdIdentity getTagVmByTagIdAndByvmIdIdentity)
        {	
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetnVmTagsByVmId");
            // The name vm_id must match the procedure's argument, and the value is passed through
            // from the identity without checks.
            db.AddInParameter(dbCommand, "vm_id", DbType.Guid, getTagVmByTagIdAndByvmIdIdentity.Vm_id);
			return dbCommand;
        }

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// Only tag_id and vm_id are recognized, each mapped to itself; anything else throws
			// ArgumentException.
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
