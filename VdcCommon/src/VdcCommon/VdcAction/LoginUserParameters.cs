/*
 * Holds a login request: credentials, domain and client details (operating system, browser, client
 * type), plus an action type and an admin flag. Both constructors set the action type to
 * LoginUser. The parameterless one leaves every other field at its default, and only UserName,
 * ActionType and IsAdmin can be changed afterwards.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [Serializable]
    [DataContract]
    public class LoginUserParameters : VdcActionParametersBase
    {
        [DataMember]
        private string _userName;

        [DataMember] 
        private readonly string _userPassword;

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        public string UserPassword
        {
            get { return _userPassword; }
        }

        [DataMember] 
        private readonly string _domain;

        public string Domain
        {
            get { return _domain; }
        }

        [DataMember] 
        private readonly string _os;

        public string Os
        {
            get { return _os; }
        }

        [DataMember] 
        private readonly string _browser;

        public string Browser
        {
            get { return _browser; }
        }

        [DataMember] 
        private readonly string _clientType;

        public string ClientType
        {
            get { return _clientType; }
        }
        [DataMember]
        private VdcActionType _actionType;
        
        [DataMember]
        public VdcActionType ActionType
        {
            get { return _actionType; }
            set { _actionType = value; }
        }

        [DataMember] 
        public bool IsAdmin { get; set; }

        public LoginUserParameters(string userName, string userPassword, string domain, string os, string browser, string clientType)
        {
            _actionType = VdcActionType.LoginUser;
            _userName = userName;
            _userPassword = userPassword;
            // Only the domain is trimmed, so " corp " is stored as "corp". Trim is called on it
            // directly, so a null domain throws NullReferenceException.
            _domain = domain.Trim();
            _os = os;
            _browser = browser;
            _clientType = clientType;
        }

        /// <summary>
        /// Leaves the password, domain and client fields null. Only the user name can be filled in
        /// later, through its setter.
        /// </summary>
        public LoginUserParameters()
        {
            _actionType = VdcActionType.LoginUser;
        }
    }
}
