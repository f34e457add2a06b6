/*
 * Bundles the six strings of a storage server connection key, connection, iqn, password, port,
 * portal and username, into one object; the constructor fills them in that order and each has a
 * read-write property.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getstorage_server_connectionsByKeyIdentity
    {
        private string connectionField;
        private string iqnField;
        private string passwordField;
        /// <summary>
        /// Port is held as a string, so any text the caller gives is stored without a numeric
        /// check.
        /// </summary>
        private string portField;
        private string portalField;
        private string usernameField;
        /// <summary>
        /// All six arguments are strings and positional, so swapping two, such as port and portal,
        /// still compiles and stores the wrong values.
        /// </summary>
        public Getstorage_server_connectionsByKeyIdentity(string connection, string iqn, 
          string password, string port, string portal, string username)
        {
            this.connectionField = connection;
            this.iqnField = iqn;
            this.passwordField = password;
            this.portField = port;
            this.portalField = portal;
            this.usernameField = username;
        }

        public string Connection { get { return connectionField; } set { connectionField = value; } }
        public string Iqn { get { return iqnField; } set { iqnField = value; } }
        public string Password { get { return passwordField; } set { passwordField = value; } }
        public string Port { get { return portField; } set { portField = value; } }
        public string Portal { get { return portalField; } set { portalField = value; } }
        public string Username { get { return usernameField; } set { usernameField = value; } }
    }
}
