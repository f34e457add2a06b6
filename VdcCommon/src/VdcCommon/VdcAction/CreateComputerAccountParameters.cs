/*
 * Carries the inputs for creating a computer account for a virtual machine: a path, the machine's
 * id, a user name, a password and a domain. All five are set once by the constructor and exposed
 * read-only, and each is a data member, so the password is included when the object is serialized.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [Serializable]
    [DataContract]
    public class CreateComputerAccountParameters : VdcActionParametersBase
    {
        [DataMember]
        private readonly string _path;
        [DataMember]
        private readonly Guid _vmId;
        [DataMember]
        private readonly string _userName;
        [DataMember]
        private readonly string _userPassword;
        [DataMember]
        private readonly string _domain;

        public string Path
        {
            get { return _path; }
        }

        public Guid VmId
        {
            get { return _vmId; }
        }

        public string UserName
        {
            get { return _userName; }
        }

        public string UserPassword
        {
            get { return _userPassword; }
        }

        public string Domain
        {
            get { return _domain; }
        }

        /// <summary>
        /// Copies every argument as given. None is validated or trimmed, so an empty path or a null
        /// domain is passed on unchanged.
        /// </summary>
        public CreateComputerAccountParameters(string path, Guid vmId, string userName, string userPassword, string domain)
        {
            _path = path;
            _vmId = vmId;
            _userName = userName;
            _userPassword = userPassword;
            _domain = domain;
        }
    }
}
