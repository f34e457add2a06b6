using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;

namespace VdcDAL
{
    /// <summary>
    /// A saved search: a name and the search text it stands for.
    /// </summary>
    [Serializable, DataContract]
    public class bookmarks : IVdcQueryable, IRegisterQueryUpdatedData
    {
        /// <summary>
        /// The names must match the property names. bookmark_id is left out, and one list is shared
        /// by all bookmarks.
        /// </summary>
        private static readonly List<string> _bookmarkProperties = new List<string> { "bookmark_name", "bookmark_value" };

        public bookmarks()
        {
        }

        public bookmarks(string bookmark_name, string bookmark_value, int bookmark_id)
        {
            this.bookmark_name = bookmark_name;
            this.bookmark_value = bookmark_value;
            this.bookmark_id = bookmark_id;
        }

        [DataMember]
        public int bookmark_id { get; set; }

        [DataMember]
        public string bookmark_name { get; set; }

        [DataMember]
        public string bookmark_value { get; set; }

        public object QueryableId
        {
            // The id is boxed on each call, so compare results with Equals.
            get { return bookmark_id; }
        }

        public List<string> ChangeablePropertiesList
        {
            get { return _bookmarkProperties; }
        }
    }
}
