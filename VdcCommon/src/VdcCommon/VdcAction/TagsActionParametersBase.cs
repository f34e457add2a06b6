using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Base for tag actions; carries the tag id.
    /// </summary>
    [DataContract]
    public class TagsActionParametersBase : VdcActionParametersBase
    {
        [DataMember]
        private readonly int _tagId;

        public TagsActionParametersBase(int tagId)
        {
            _tagId = tagId;
        }

        public int TagId
        {
            get { return _tagId; }
        }
    }
}
