using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Attaches (or detaches) a tag to the entities with the given ids: VMs, users, groups or
    /// permissions.
    /// </summary>
    [DataContract]
    public class AttachEntityToTagParameters : TagsActionParametersBase
    {
        [DataMember]
        private readonly List<Guid> _entitiesId;

        public AttachEntityToTagParameters(int tagId, List<Guid> entitiesId)
            : base(tagId)
        {
            _entitiesId = entitiesId;
        }

        public List<Guid> EntitiesId
        {
            get { return _entitiesId; }
        }
    }
}
