using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace VdcDAL
{
    /// <summary>
    /// Interface specifying construction methods required of InsertFactory objects.
    /// </summary>
    public interface IInsertFactory<TDomainObject> : IDbToBusinessEntityNameMapper 
    {
        /// <summary>
        /// Constructs the insert command for the supplied data object.
        /// The DbParameter prefix for the RDBMS can be retrieved from the supplied db object, 
        /// for example db.DbParameterToken.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="domainObj">The instance of the data object representing the database record to be inserted.</param>
        /// <returns>A DbCommand object constructed for the supplied instance of a specific domain object.</returns>
        DbCommand ConstructInsertCommand(Database db, TDomainObject domainObj);

        /// <summary>
        /// If a concrete factory needs to obtain the newly assigned identity value, then implementors
        /// should provide the code here to examine the SqlCommand or IDataParameters and assign the
        /// new value to the new instance.
        /// </summary>
        /// <param name="db">Database object utilized in insert transaction.</param>
        /// <param name="command">command object utilized in insert transaction.</param>
        /// <param name="domainObj">domain object containing new values.</param>
        void SetNewID(Database db, DbCommand command, TDomainObject domainObj);
    }
}
