/*
 * Creates the dbo.Getvm_interfaceBytemplate_id command with template_id as its only Guid input,
 * and maps that parameter name back for error messages.
 */
using System;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class Getvm_interfaceBytemplate_idSelectionFactory : ISelectionFactory<Guid>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, Guid template_id)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.Getvm_interfaceBytemplate_id");  
            // The Guid is bound as a typed parameter named "template_id", the same name the mapper
            // below accepts.
            db.AddInParameter(cmd, "template_id", DbType.Guid, template_id);

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Any name but "template_id" throws ArgumentException; that name maps to itself.
            switch (dbParameter)
            {
                case "template_id":
                    return "template_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
} 
