/*
 * Builds the dbo.GetBookmarkBybookmark_id stored procedure command for a single bookmark id, and
 * maps that procedure's parameter name back to the entity property when a database error names it.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs stored procedure commands to select a bookmarks entity by Id
    /// </summary>
    internal class GetBookmarkBybookmark_idSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<int> Members

        public System.Data.Common.DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, int bookmark_id)
        {
            System.Data.Common.DbCommand new_competency_assessmentCommand = null;

            new_competency_assessmentCommand = db.GetStoredProcCommand("dbo.GetBookmarkBybookmark_id");

            // The id is sent as an Int32 input parameter named bookmark_id, the same name the
            // mapper below accepts.
            db.AddInParameter(new_competency_assessmentCommand, "bookmark_id", System.Data.DbType.Int32, bookmark_id);

            return new_competency_assessmentCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            string businessEntityProperty;
            // Only bookmark_id is known and maps to the property of the same name, so
            // "bookmark_id" returns "bookmark_id", while "id" throws ArgumentException.
            switch (dbParameter)
            {
                case "bookmark_id":
                    businessEntityProperty = "bookmark_id";
                    break;
                default:
                    // The thrown exception's parameter name carries the unknown text.
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
            return businessEntityProperty;
        }

        #endregion
    }
}
