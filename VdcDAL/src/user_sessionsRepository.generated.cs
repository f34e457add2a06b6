/*
 * Holds the session id and user Guid that together identify a user_sessions row to delete; the
 * constructor sets both values, and the properties can change them afterwards.
 */
using System;

namespace VdcDAL
{
    //----------------------- user_sessionsRepository ----------------------------------

    // Identity for deleting user_sessions
    internal class Deleteuser_sessionsIdentity
    {
        private string session_idField;
        private Guid user_idField;

        public Deleteuser_sessionsIdentity(string session_id, Guid user_id)
        {
            session_idField = session_id;
            user_idField = user_id;
        }

        public string Session_id
        {
            get { return session_idField; }
            set { session_idField = value; }
        }

        public Guid User_id
        {
            get { return user_idField; }
            set { user_idField = value; }
        }
    }

}
