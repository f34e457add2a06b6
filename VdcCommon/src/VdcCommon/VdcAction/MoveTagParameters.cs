using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Moves a tag under another parent tag.
    /// </summary>
    [DataContract]
    public class MoveTagParameters : TagsActionParametersBase
    {
        /// <summary>
        /// This readonly field is a data member, so the serializer fills it without running the
        /// constructor.
        /// </summary>
        [DataMember]
        private readonly int _newParentId;

        public MoveTagParameters(int tagId, int newParentId)
            : base(tagId)
        {
            _newParentId = newParentId;
        }

        public int NewParentId
        {
            get { return _newParentId; }
        }
    }
}
