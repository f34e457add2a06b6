using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// A container class representing the result of logging a user into the backend.
    /// This class derives from the basic 'VdcReturnValueBase'.
    /// </summary>
    [DataContract]
    public class VdcLoginReturnValueBase : VdcReturnValueBase
    {
        /// <summary>
        /// The login outcome is carried only in this field. The base Fault and messages still
        /// apply.
        /// </summary>
        [DataMember]
        private LoginResult _loginResult;

        public LoginResult LoginResult
        {
            get { return _loginResult; }
            set { _loginResult = value; }
        }
    }
}
