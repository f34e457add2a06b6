using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Attaches (or detaches) a tag to the hosts with the given ids.
    /// </summary>
    [DataContract]
    public class AttachVdsToTagParameters : TagsActionParametersBase
    {
        [DataMember]
        private readonly List<int> _entitiesId;

        public AttachVdsToTagParameters(int tagId, List<int> entitiesId)
            : base(tagId)
        {
            _entitiesId = entitiesId;
        }

        public List<int> EntitiesId
        {
            get { return _entitiesId; }
        }
    }
}
