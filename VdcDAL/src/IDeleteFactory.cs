using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace VdcDAL
{
    /// <summary>
    /// Interface specifying construction methods required of DeleteFactory objects.
    /// </summary>
    public interface IDeleteFactory<TIdentityObject> : IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the delete command for the supplied identity object.
        /// The DbParameter prefix for the RDBMS can be retrieved from the supplied db object, 
        /// for example db.DbParameterToken.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="identity">Identity object associated with the object to be deleted from the datastore.</param>
        /// <returns>A DbCommand object constructed for the supplied identity object and storage context.</returns>
        DbCommand ConstructDeleteCommand(Database db, TIdentityObject identity);
    }
}
