/*
 * Builds the stored-procedure command that lists all rows of ad_user_group_map with no parameters,
 * and supplies a name mapper that knows no parameter names.
 */
namespace VdcDAL {
    using System;
    using System.Data.Common;
    using System.Globalization;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

    #region GetAll DB to List Selection Factory

    /// <summary>
    /// A <see cref="ISelectionFactory{T}"/> class for the GetAll selection command of type <see cref="ad_user_group_map"/>.
    /// </summary>
    internal class GetAllFromad_user_group_mapSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper {

        /// <summary>
        /// The identity argument is ignored, and no parameter is added to the command.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity) {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetAllFromad_user_group_map");
            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter) {
           // The command has no parameters, so every name given here is unknown and raises
           // ArgumentException with that name as the parameter name.
           throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    #endregion

}
