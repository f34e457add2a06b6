/*
 * Builds the stored-procedure command that selects a tag-to-host row by a tag id and a vds id,
 * both read from a GetTagVdsBytagIdAndByVdsIdIdentity. It also maps those parameter names back to
 * property names when the repository reports a database error.
 */
using System.Data;

using System;
using VdcDAL.DbBroker.Generic;
using VdcDAL;

namespace VdcDAL
{
    #region GetTagVdsBytagIdAndByVdsIdSelectionFactory
    internal class GetTagVdsBytagIdAndByVdsIdSelectionFactory 
        : ISelectionFactory<GetTagVdsBytagIdAndByVdsIdIdentity>, IDbToBusinessEntityNameMapper
    {

        public System.Data.Common.DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, GetTagVdsBytagIdAndByVdsIdIdentity getTagVdsBytagIdAndByVdsIdIdentity)
        {
            System.Data.Common.DbCommand cmd = db.GetStoredProcCommand("dbo.GetTagVdsBytagIdAndByVdsId");
            db.AddInParameter(cmd, "tag_id", DbType.Int32, getTagVdsBytagIdAndByVdsIdIdentity.Tag_id);
            // Both keys are sent as Int32, under the same names the mapper below accepts; any
            // other name makes it throw ArgumentException.
            db.AddInParameter(cmd, "vds_id", DbType.Int32, getTagVdsBytagIdAndByVdsIdIdentity.Vds_id);

            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "tag_id":
                   return "tag_id";
                case "vds_id":
                    return "vds_id";
            default:
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
    #endregion
}
