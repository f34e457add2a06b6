using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace VdcDAL
{
    /// <summary>
    /// Interface specifying construction methods required of SelectionFactory objects.
    /// </summary>
    public interface ISelectionFactory<TIdentityObject>
        : IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for the supplied identity object.
        /// The DbParameter prefix for the RDBMS can be retrieved from the supplied db object, 
        /// for example db.DbParameterToken.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="idObject">Identity object for which the command will be constructed.</param>
        /// <returns>A DbCommand object constructed for the supplied identity type and storage context.</returns>
        DbCommand ConstructSelectCommand(Database db, TIdentityObject idObject);
    }
}
