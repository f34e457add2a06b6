/*
 * Data contract that carries an SpmStatus together with its SpmLVER string and int SpmId.
 */
using System.Runtime.Serialization;

namespace VdcDAL
{
    [DataContract]
    public class SpmStatusResult
    {
        [DataMember]
        public SpmStatus SpmStatus { get; set; }
        [DataMember]
        public string SpmLVER { get; set; }
        [DataMember]
        public int SpmId { get; set; }
    }
}
