using System;
using System.Runtime.Serialization;
using VdcCommon.Users;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// A container class representing a request for an action
    /// that is performed on user and a virtual machine.
    /// This class derives from <seea cref="AdElementParametersBase"/>.
    /// </summary>
    [DataContract]
    public class VmToUserParameters : VmToAdElementParameters
    {
        [DataMember]
        private readonly VdcUser _user;

        /// <summary>
        /// The user's UserId becomes AdElementId, so a null user throws before the user is stored.
        /// </summary>
        public VmToUserParameters(VdcUser user, Guid vmId) : base(user.UserId, vmId)
        {
            _user = user;
        }

        public VdcUser User
        {
            get { return _user; }
        }
    }
}
