/*
 * Carries the id of the user to log out. It is set once by the constructor and serialized as a
 * data member.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [Serializable]
    [DataContract]
    public class LogoutUserParameters : VdcActionParametersBase
    {
        [DataMember]
        private readonly Guid _userId;

        public Guid UserId
        {
            get { return _userId; }
        }

        public LogoutUserParameters(Guid userId)
        {
            _userId = userId;
        }
    }
}
