/*
 * Plain data holder for one user session: browser, client type, login time, operating system,
 * session id and user id. Each value is a read-write property over a private field, with no
 * validation or side effects. An instance can be created empty and filled through the properties,
 * or filled at once through the six-argument constructor.
 */
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Stores values only and checks none, so any value, including null strings, is accepted.
    /// </summary>
    public class user_sessions
    {
        #region Fields
        private string browserField;

        private string client_typeField;

        /// <summary>
        /// Nullable, so a session whose login time is unknown can hold null here.
        /// </summary>
        private System.Nullable<System.DateTime> login_timeField;

        private string osField;

        private string session_idField;

        /// <summary>
        /// Not nullable, so a session created with the empty constructor holds the Guid type's
        /// default here rather than null.
        /// </summary>
        private System.Guid user_idField;
        #endregion

        #region Constructors
        public user_sessions()
        {
        }

        /// <summary>
        /// Stores each argument in its field exactly as given, with no checks; login_time may be
        /// null.
        /// </summary>
        public user_sessions(string browser, string client_type, System.Nullable<System.DateTime> login_time, string os, string session_id, System.Guid user_id)
        {
            this.browserField = browser;
            this.client_typeField = client_type;
            this.login_timeField = login_time;
            this.osField = os;
            this.session_idField = session_id;
            this.user_idField = user_id;
        }
        #endregion

        #region Properties
        public string browser
        {
            get
            {
                return this.browserField;
            }
            set
            {
                this.browserField = value;
            }
        }

        public string client_type
        {
            get
            {
                return this.client_typeField;
            }
            set
            {
                this.client_typeField = value;
            }
        }

        public System.Nullable<System.DateTime> login_time
        {
            get
            {
                return this.login_timeField;
            }
            set
            {
                this.login_timeField = value;
            }
        }

        public string os
        {
            get
            {
                return this.osField;
            }
            set
            {
                this.osField = value;
            }
        }

        public string session_id
        {
            get
            {
                return this.session_idField;
            }
            set
            {
                this.session_idField = value;
            }
        }

        public System.Guid user_id
        {
            get
            {
                return this.user_idField;
            }
            set
            {
                this.user_idField = value;
            }
        }
        #endregion
    }
}
