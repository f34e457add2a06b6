using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace VdcDAL
{
    /// <summary>
    /// Interface specifying construction methods required of UpdateFactory objects.
    /// </summary>
    public interface IUpdateFactory<TDomainObject> : IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the update command for the supplied data object.
        /// The DbParameter prefix for the RDBMS can be retrieved from the supplied db object, for example db.DbParameterToken.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>		        
        /// <param name="domainObject">The data object to be updated.</param>
        /// <returns>A DbCommand object constructed for the supplied domain object's identity object and the instance of the IDataStorageContext subsystem.</returns>
        DbCommand ConstructUpdateCommand(Database db, TDomainObject domainObject);
    }
}
