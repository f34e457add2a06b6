using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
    /// <summary>
    /// One row of the configuration table: an option's name and value for one version
    /// (a null version is the value for all versions).
    /// </summary>
    [Serializable, DataContract]
    public class VdcOption
    {
        public VdcOption()
        {
        }

        public VdcOption(string option_name, string option_value)
        {
            this.option_name = option_name;
            this.option_value = option_value;
        }

        public VdcOption(string option_name, string option_value, int option_id)
            : this(option_name, option_value)
        {
            this.option_id = option_id;
        }

        [DataMember]
        public int option_id { get; set; }

        [DataMember]
        public string option_name { get; set; }

        [DataMember]
        public string option_value { get; set; }

        [DataMember]
        public string version { get; set; }
    }
}
