/*
 * Holds the connection details for one remote server as settable properties. SSHCollector uses
 * server_host_name for logon, server_name for log and file prefixes, and auth_method with
 * user_name and key_pass to choose between password and key logon.
 */
namespace LogCollector
{
    public class ServerInfo
    {
        /// <summary>
        /// PASSWORD selects password logon in SSHCollector.connect; any other value, here KEY,
        /// selects the certificate logon.
        /// </summary>
        public enum AuthMethod
        { 
            PASSWORD,
            KEY
        };

        private int mServerID;
        private string mServerName;
        private string mServerHostName;
        private int mServerPort;
        private string mUserName;
        /// <summary>
        /// Stays null until set.
        /// </summary>
        private string mKeyPass = null;
        private AuthMethod mAuthMethod;
        
        public int server_id
        {
            get { return mServerID; }
            set { mServerID = value; }
        }
        public string server_name
        {
            get { return mServerName; }
            set { mServerName = value; }
        }
        public string server_host_name
        {
            get { return mServerHostName; }
            set { mServerHostName = value; }
        }
        public int server_port
        {
            get { return mServerPort; }
            set { mServerPort = value; }
        }
        public string user_name
        {
            get { return mUserName; }
            set { mUserName = value; }
        }
        public string key_pass
        {
            get { return mKeyPass; }
            set { mKeyPass = value; }
        }
        public AuthMethod auth_method
        {
            get { return mAuthMethod; }
            set { mAuthMethod = value; }
        }
    }
}
