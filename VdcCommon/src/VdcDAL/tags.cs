/*
 * Models a tag that can hold child tags, forming a tree through Children. Two walkers visit a tag
 * and then each child in list order: one builds a comma-separated id string, the other adds ids to
 * a caller's set. UpdateTag copies only the editable text fields, and Clone makes a shallow copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace VdcDAL
{
    /// <remarks/>
    [Serializable]
    [DataContract]
    public class tags : ICloneable
    {
        /// <summary>
        /// Both constructors start this as an empty list. The walkers assume it is never null and
        /// that no tag is its own ancestor; otherwise they throw or recurse without end.
        /// </summary>
        private List<tags> _children;
        private string descriptionField;
        private System.Nullable<int> parent_idField;
        private System.Nullable<bool> readonlyField;

        private int tag_idField;

        private string tag_nameField;

        private TagsType typeField;
        
        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>The children.</value>
        [DataMember]
        public List<tags> Children
        {
            get { return _children; }
            set { _children = value; }
        }

        /// <summary>
        /// Walks depth-first, parent before children. A tag 1 with children 2 and 3, where 2 has
        /// child 4, gives "1,2,4,3". Each child's builder is formatted into the parent's, so a leaf
        /// gives just its own id.
        /// </summary>
        public StringBuilder GetTagIdAndChildrenIds()
        {
            var temp = new StringBuilder();
            temp.Append(tag_id);
            foreach (tags child in _children)
            {
                temp.AppendFormat(",{0}", child.GetTagIdAndChildrenIds());
            }

            return temp;
        }

        /// <summary>
        /// Uses the same visit order as GetTagIdAndChildrenIds but fills the given set, which must
        /// not be null. HashSet.Add ignores ids that are already present.
        /// </summary>
        public void GetTagIdAndChildrenIdsAsList(HashSet<int> tagIds)
        {
            tagIds.Add(tag_id);
            foreach (tags child in _children)
            {
                child.GetTagIdAndChildrenIdsAsList(tagIds);
            }
        }

        /// <summary>
        /// Leaves the id, parent, read-only flag, type and children untouched, so only the text
        /// fields change.
        /// </summary>
        public void UpdateTag(tags from)
        {
            description = from.description;
            tag_name = from.tag_name;
        }

        public tags()
        {
            _children = new List<tags>();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one sets type to GeneralTag; the other leaves
        /// the enum at its default value.
        /// </summary>
        public tags(string description, System.Nullable<int> parent_id, System.Nullable<bool> isReadonly, int tag_id, string tag_name)
        {
            _children = new List<tags>();
            descriptionField = description;
            parent_idField = parent_id;
            readonlyField = isReadonly;
            tag_idField = tag_id;
            tag_nameField = tag_name;
            typeField = TagsType.GeneralTag;
        }

        /// <remarks/>
        [DataMember]
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [DataMember]
        public System.Nullable<int> parent_id
        {
            get
            {
                return this.parent_idField;
            }
            set
            {
                this.parent_idField = value;
            }
        }

        /// <remarks/>
        [DataMember]
        public System.Nullable<bool> IsReadonly
        {
            get
            {
                return this.readonlyField;
            }
            set
            {
                this.readonlyField = value;
            }
        }

        /// <remarks/>
        [DataMember]
        public int tag_id
        {
            get
            {
                return this.tag_idField;
            }
            set
            {
                this.tag_idField = value;
            }
        }

        /// <remarks/>
        [DataMember]
        public string tag_name
        {
            get
            {
                return this.tag_nameField;
            }
            set
            {
                this.tag_nameField = value;
            }
        }

        /// <remarks/>
        [DataMember]
        public TagsType type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        // Creates a shallow copy of the tag.
        public object Clone()
        {
            // The clone shares the original's Children list, so adding or removing a child on one
            // shows up on the other.
            return this.MemberwiseClone();
        }

    }
}
