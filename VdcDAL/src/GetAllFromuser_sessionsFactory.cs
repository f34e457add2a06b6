/*
 * Maps the reader's current row to a user_sessions object, one block per column: find the ordinal
 * by name, skip the column if it is NULL, otherwise read it with a typed getter. The caller must
 * already have moved the reader onto a row, because Construct never calls Read and only sees the
 * current one.
 */
using System.Data;
using System.Text;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetAllFromuser_sessionsFactory : IDomainObjectFactory<user_sessions>
    {

        #region IDomainObjectFactory<user_sessions> Members

        public user_sessions Construct(IDataReader reader)
        {
            // Any property not assigned below keeps whatever value the user_sessions constructor
            // gives it, so a NULL column and a never-set property look the same to callers.
            user_sessions customer = new user_sessions();
            {
                int index = reader.GetOrdinal("browser");
                if (!reader.IsDBNull(index))
                {
                    customer.browser = reader.GetString(index);
                }

            }
            {
                int index = reader.GetOrdinal("client_type");
                if (!reader.IsDBNull(index))
                {
                    customer.client_type = reader.GetString(index);
                }

            }
            {
                int index = reader.GetOrdinal("login_time");
                if (!reader.IsDBNull(index) && !reader.IsDBNull(index))
                {
                    customer.login_time = reader.GetDateTime(index);
                }

            }
            {
                int index = reader.GetOrdinal("os");
                if (!reader.IsDBNull(index))
                {
                    customer.os = reader.GetString(index);
                }

            }
            {
                int index = reader.GetOrdinal("session_id");
                if (!reader.IsDBNull(index))
                {
                    customer.session_id = reader.GetString(index);
                }

            }
            {
                int index = reader.GetOrdinal("user_id");
                if (!reader.IsDBNull(index))
                {
                    // The user_id column must hold a Guid value; a string or any other type makes
                    // GetGuid throw rather than convert.
                    customer.user_id = reader.GetGuid(index);
                }

            }
            return customer;
        }

        #endregion
    }
}
