/*
 * Wraps one tag-to-VM mapping row and passes its tag_id to the tag action base, so TagId always
 * matches the row it carries.
 */
using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Changes the tag-to-VM mapping given (its default display type).
    /// </summary>
    [DataContract]
    public class TagsVmMapParameters : TagsActionParametersBase
    {
        [DataMember]
        private readonly tags_vm_map _tagsVmMap;

        /// <summary>
        /// tagsVmMap must not be null: its tag_id is read in the base call, so a null argument
        /// throws NullReferenceException.
        /// </summary>
        public TagsVmMapParameters(tags_vm_map tagsVmMap)
            : base(tagsVmMap.tag_id)
        {
            _tagsVmMap = tagsVmMap;
        }

        public tags_vm_map TagsVmMap
        {
            get { return _tagsVmMap; }
        }
    }
}
