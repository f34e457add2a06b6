using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;

namespace VdcDAL
{
    /// <summary>
    /// A user-defined action shown on one tab of the client: a name and the path it runs.
    /// </summary>
    [Serializable, DataContract]
    public class custom_actions : IVdcQueryable, IRegisterQueryUpdatedData
    {
        /// <summary>
        /// These names must match the properties. action_id is not listed, and the list is shared
        /// across all instances.
        /// </summary>
        private static readonly List<string> _customActionProperties = new List<string> { "action_name", "path", "tab", "description" };

        public custom_actions()
        {
        }

        [DataMember]
        public int action_id { get; set; }

        [DataMember]
        public string action_name { get; set; }

        [DataMember]
        public string path { get; set; }

        [DataMember]
        public TabType tab { get; set; }

        [DataMember]
        public string description { get; set; }

        public object QueryableId
        {
            // The int id is boxed on each read, so compare with Equals.
            get { return action_id; }
        }

        public List<string> ChangeablePropertiesList
        {
            get { return _customActionProperties; }
        }
    }
}
