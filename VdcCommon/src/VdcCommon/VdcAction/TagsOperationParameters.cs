using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Add or update of a tag; the tag id is the one the tag holds.
    /// </summary>
    [DataContract]
    public class TagsOperationParameters : TagsActionParametersBase
    {
        [DataMember]
        private readonly tags _tag;

        public TagsOperationParameters(tags tag)
            : base(tag.tag_id)
        {
            _tag = tag;
        }

        public tags Tag
        {
            get { return _tag; }
        }
    }
}
