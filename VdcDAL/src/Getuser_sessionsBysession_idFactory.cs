/*
 * Reads only the session_id column of the current reader row into a new user_sessions entity; a DB
 * null leaves session_id at its default, and no other property is set here.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factory

    internal class Getuser_sessionsBysession_idFactory : IDomainObjectFactory<user_sessions>
    {
        public user_sessions Construct(System.Data.IDataReader reader)
        {

            user_sessions user_sessionsEntity = new user_sessions();
			int ordinalsession_id = reader.GetOrdinal("session_id");
            if (!reader.IsDBNull(ordinalsession_id))
            {
                user_sessionsEntity.session_id = reader.GetString(ordinalsession_id);
            }
            return user_sessionsEntity;
           
        }
    }

    #endregion
}
