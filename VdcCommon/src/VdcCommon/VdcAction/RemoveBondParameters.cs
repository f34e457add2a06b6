using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Removes the bond of the given name from a host.
    /// </summary>
    [DataContract]
    public class RemoveBondParameters : VdsActionParameters
    {
        [DataMember]
        private readonly string _bondName;

        public RemoveBondParameters(int vdsId, string bondName)
            : base(vdsId)
        {
            _bondName = bondName;
        }

        public string BondName
        {
            get { return _bondName; }
        }
    }
}
