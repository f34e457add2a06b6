/*
 * Carries the inputs for a password change: user name, current password, new password and domain.
 * All four are set once by the constructor and exposed read-only, and each is a data member, so
 * both passwords travel with the serialized request.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [Serializable]
    [DataContract]
    public class ChangeUserPasswordParameters : VdcActionParametersBase
    {
        [DataMember]
        private readonly string _userName;
        [DataMember]
        private readonly string _userPassword;
        [DataMember] 
        private readonly string _newPassword;
        [DataMember] 
        private readonly string _domain;

        public string UserName
        {
            get { return _userName; }
        }

        public string UserPassword
        {
            get { return _userPassword; }
        }

        public string NewPassword
        {
            get { return _newPassword; }
        }

        public string Domain
        {
            get { return _domain; }
        }

        /// <summary>
        /// Stores each argument unchanged; unlike the login parameters, the domain is not trimmed,
        /// and null arguments stay null.
        /// </summary>
        public ChangeUserPasswordParameters(string userName, string userPassword, string newPassword, string domain)
        {
            _userName = userName;
            _userPassword = userPassword;
            _newPassword = newPassword;
            _domain = domain;
        }
    }
}
