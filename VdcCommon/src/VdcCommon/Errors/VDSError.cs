/*
 * Carries an error's message, its VdcBllErrors code and an argument list as data contract members,
 * so all three are serialized together.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VdcCommon.Errors
{
    [DataContract]
    public class VDSError
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public VdcBllErrors Code { get; set; }

        [DataMember]
        public List<object> Args { get; set; }
    }
}
