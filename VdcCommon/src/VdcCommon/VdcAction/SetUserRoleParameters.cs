using System.Runtime.Serialization;
using VdcCommon.Users;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// A container class representing a request for an action
    /// that is performed on a user and its role.
    /// This class derives from the basic 'VdcActionParametersBase'.
    /// </summary>
    [DataContract]
    public class SetUserRoleParameters : VdcActionParametersBase
    {
        [DataMember]
        private readonly VdcUser _user;
        [DataMember]
        private readonly VdcRole _role;

        /// <summary>
        /// Both values are stored as given with no null checks, and both are readonly after
        /// construction.
        /// </summary>
        public SetUserRoleParameters(VdcUser user, VdcRole role)
        {
            _user = user;
            _role = role;
        }
        
        public VdcUser User
        {
            get { return _user; }
        }

        public VdcRole Role
        {
            get { return _role; }
        }
    }
}
