/*
 * Holds a string session id and a user Guid, which together key a user_sessions lookup. The
 * constructor sets both values, and each remains writable through its property, so one instance
 * can be reused for another session or user.
 */
using System;

namespace VdcDAL
{
    internal class Getuser_sessionsBysession_idAndByuser_idIdentity
    {    
         private string session_idField;
    
         private Guid user_idField;
    
    
        public  Getuser_sessionsBysession_idAndByuser_idIdentity(string session_id, Guid user_id)
        {
            session_idField = session_id;    
            user_idField = user_id;    
        }
    
        public string Session_id
        {
            get
            {
                return session_idField;
            }
            set
            {
                session_idField = value;
            }
        }
    
        public Guid User_id
        {
            get
            {
                return user_idField;
            }
            set
            {
                user_idField = value;
            }
        }
    }
}
