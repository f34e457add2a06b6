/*
 * Keeps an in-memory tree of every tag, loaded once from the database when the singleton is
 * created, with lookup tables by id and by name that must mirror the tree. Add, remove, update and
 * move change the tree and both tables together; of these, only MoveTag also persists its change,
 * by running the UpdateTag action. Query helpers walk the tree to build comma-separated id lists:
 * a tag with its ancestors, a tag with its descendants, or every tag whose name matches a wildcard
 * pattern together with that tag's subtree.
 */
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using VdcDAL.DbBroker;
using VdcDAL;
using VdcUtils;
using System;
using VdcCommon.VdcAction;
using System.Text.RegularExpressions;

namespace VdcBLL
{
    public sealed class TagsDirector
    {
        /// <summary>
        /// Synthetic root with id -1 and no parent. Tags whose parent_id is -1 hang under it, and
        /// the ancestor walk stops when it reaches -1.
        /// </summary>
        private readonly tags _root = new tags("root", null, true, -1, "root");
        /// <summary>
        /// Both tables index the same tag objects as the tree, root included, so every tag that is
        /// added or removed must go through both tables.
        /// </summary>
        private readonly Dictionary<int, tags> _tagsMapByID = new Dictionary<int, tags>();
        private readonly Dictionary<string, tags> _tagsMapByName = new Dictionary<string, tags>();

        /// <summary>
        /// Created eagerly when the type initializes, so the first access to Instance loads the
        /// whole tag tree from the database.
        /// </summary>
        private static readonly TagsDirector _instance = new TagsDirector();

        private TagsDirector()
        {
            QLogger.Instance.Debug("TagsDirector initialization");
            AddTagToHash(_root);
            AddChildren(_root);
        }

        /// <summary>
        /// Indexer assignment replaces any existing entry, so when two tags share a name, the name
        /// table keeps only the one indexed last.
        /// </summary>
        private void AddTagToHash(tags tag)
        {
            _tagsMapByID[tag.tag_id] = tag;
            _tagsMapByName[tag.tag_name] = tag;
        }

        private void RemoveTagFromHash(tags tag)
        {
            _tagsMapByID.Remove(tag.tag_id);
            _tagsMapByName.Remove(tag.tag_name);
        }

        /// <summary>
        /// Depth-first: each child's own subtree is loaded from the database before the child is
        /// attached to its parent and indexed.
        /// </summary>
        private void AddChildren(tags tag)
        {
            QLogger.Instance.DebugFormat("Tag {0} added to tree", tag.tag_name);
            List<tags> children = DbFacade.Instance.GetTagsByParentId(tag.tag_id);
            foreach (tags child in children)
            {
                AddChildren(child);
                QLogger.Instance.DebugFormat("Tag {0} added as child to parent {1}", child.tag_name, tag.tag_name);
                tag.Children.Add(child);
                AddTagToHash(child);
            }
        }

        /// <summary>
        /// Clears only the lookup-table entries for the tag and its subtree; the child links stay
        /// in place, and RemoveTag then detaches the tag from its parent.
        /// </summary>
        private void RemoveTagAndChildren(tags tag)
        {
            foreach (tags sub in tag.Children)
            {
                RemoveTagAndChildren(sub);
            }
            RemoveTagFromHash(tag);
        }

        public static TagsDirector Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The parent must already be indexed; otherwise the tag is only logged and not added.
        /// parent_id must have a value, or .Value throws.
        /// </summary>
        internal void AddTag(tags tag)
        {
            if (_tagsMapByID.ContainsKey(tag.parent_id.Value))
            {
                tags parent = _tagsMapByID[tag.parent_id.Value];
                parent.Children.Add(tag);
                AddTagToHash(tag);
            }
            else
                QLogger.Instance.ErrorFormat("Trying to add tag {0}, parent doesn't exist in Data Structure - {1}", tag.tag_name, tag.parent_id.Value);
        }

        /// <summary>
        /// The tag's entries are removed before the parent lookup, which still works because the
        /// parent stays indexed.
        /// </summary>
        internal void RemoveTag(int tagId)
        {
            if (_tagsMapByID.ContainsKey(tagId))
            {
                tags tag = _tagsMapByID[tagId];
                RemoveTagAndChildren(tag);

                tags parent = _tagsMapByID[tag.parent_id.Value];
                parent.Children.Remove(tag);

            }
            else
                QLogger.Instance.WarnFormat("Trying to remove tag, not exists in Data Structure - {0}", tagId);
        }

        /// <summary>
        /// Updates the stored object in place. When the name changes, the name table is re-keyed:
        /// renaming "a" to "b" drops key "a" and adds "b". Add throws ArgumentException if another
        /// tag already uses the new name.
        /// </summary>
        internal void UpdateTag(tags tag)
        {
            if (_tagsMapByID.ContainsKey(tag.tag_id))
            {
                tags toBeUpdated = _tagsMapByID[tag.tag_id];
                string previousName = toBeUpdated.tag_name;
                toBeUpdated.UpdateTag(tag);
                if (previousName != toBeUpdated.tag_name)
                {
                    _tagsMapByName.Remove(previousName);
                    _tagsMapByName.Add(toBeUpdated.tag_name, toBeUpdated);
                }
            }
            else
                QLogger.Instance.WarnFormat("Trying to update tag, not exists in Data Structure - {0}", tag.tag_name);
        }

        /// <summary>
        /// Both the tag and the new parent must be indexed. A missing old parent only logs a
        /// warning, and the tag is still attached under the new parent. The tag keeps its children,
        /// and the change is then persisted through the UpdateTag action.
        /// </summary>
        internal void MoveTag(int tagId, int newParent)
        {
            if (_tagsMapByID.ContainsKey(tagId))
            {
                tags toBeMoved = _tagsMapByID[tagId];
                if (_tagsMapByID.ContainsKey(newParent))
                {
                    if (_tagsMapByID.ContainsKey(toBeMoved.parent_id.Value))
                    {
                        tags oldParent = _tagsMapByID[toBeMoved.parent_id.Value];
                        oldParent.Children.Remove(toBeMoved);
                    }
                    else
                    {
                        QLogger.Instance.WarnFormat("Trying to move tag from parent that doesn't exist in Data Structure - {0}", toBeMoved.parent_id.Value);
                    }
                    tags newParentTag = _tagsMapByID[newParent];
                    newParentTag.Children.Add(toBeMoved);
                    toBeMoved.parent_id = newParent;
                    Backend.Instance.RunAction(VdcActionType.UpdateTag, new TagsOperationParameters(toBeMoved));
                }
                else
                    QLogger.Instance.ErrorFormat("Trying to move tag, to parent not exists in Data Structure - {0}", newParent);
            }
            else
                QLogger.Instance.ErrorFormat("Trying to move tag, not exists in Data Structure - {0}", tagId);
        }

        /// <summary>
        /// Climbs parent links up to the root. For tag 7 under tag 3 under the root (-1), the
        /// result is "7,3"; the root's own id is never included.
        /// </summary>
        private string GetTagIdAndParentsIds(tags tag)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(tag.tag_id);
            int parentId = tag.parent_id.Value;
            while (parentId != -1)
            {
                sb.AppendFormat(",{0}", parentId);
                tag = GetTagById(parentId);
                parentId = tag.parent_id.Value;
            }

            return sb.ToString();            
        }

        public string GetTagIdAndParentsIds(int tagId)
        {
            // An unknown id gives null here, and the walk then dereferences it.
            tags tagObj = GetTagById(tagId);
            return GetTagIdAndParentsIds(tagObj);
        }

        public string GetTagIdAndParentsIds(string tagName)
        {
            // An unknown name gives null here, and the walk then dereferences it.
            tags tagObj = GetTagByName(tagName);
            return GetTagIdAndParentsIds(tagObj);
        }
        //return tagId and all his descestors' Ids
        public string GetTagIdAndChildrenIds(int tagId)
        {
            // The tag itself builds the list of its own id and its descendants' ids.
            tags tagObj = GetTagById(tagId);
            StringBuilder sb = tagObj.GetTagIdAndChildrenIds();
            return sb.ToString();
        }

        public HashSet<int> GetTagIdAndChildrenIdsAsSet(int tagId)
        {
            // Collects the same ids as GetTagIdAndChildrenIds, but into a set, using the tag's own
            // helper.
            tags tagObj = GetTagById(tagId);
            HashSet<int> returnValue = new HashSet<int>();
            tagObj.GetTagIdAndChildrenIdsAsList(returnValue);

            return returnValue;
        }

        public string GetTagIdAndChildrenIds(string tagName)
        {
            tags tagObj = GetTagByName(tagName);
            StringBuilder sb = tagObj.GetTagIdAndChildrenIds();
            return sb.ToString();
        }
        //return all tagids matching regexp and all their descendants
        /*due to 'inheritance' all children count as alternative tags.
         */
        public string GetTagIdsAndChildrenIdsByRegExp(string tagNameRegExp)
        {
            // Anchors the pattern and turns each '*' into '.*', so "web*" becomes "^web.*$" and
            // matches "web01" but not "myweb". Other regex characters keep their regex meaning.
            tagNameRegExp = string.Format("^{0}$", tagNameRegExp);
            tagNameRegExp = tagNameRegExp.Replace("*", ".*");
            StringBuilder sb = new StringBuilder();
            RecursiveGetTagsAndChildrenByRegExp(tagNameRegExp, sb, _root);
            return sb.ToString();
        }

        /// <summary>
        /// A matching child adds itself and all its descendants, and its subtree is not searched
        /// further; a child that does not match is searched below. The root itself is never tested,
        /// and entries are comma-joined with no leading comma.
        /// </summary>
        private void RecursiveGetTagsAndChildrenByRegExp(string tagNameRegExp, StringBuilder sb, tags tag)
        {
            if (tag.Children != null && tag.Children.Count > 0)
            {
                foreach (tags child in tag.Children)
                {
                    if (Regex.IsMatch(child.tag_name, tagNameRegExp))
                    {
                        if (sb.Length == 0)
                            sb.Append(child.GetTagIdAndChildrenIds());
                        else
                            sb.AppendFormat(",{0}", child.GetTagIdAndChildrenIds());
                    }
                    else
                    {
                        RecursiveGetTagsAndChildrenByRegExp(tagNameRegExp, sb, child);
                    }
                }
            }
        }


        public tags GetTagById(int tagId)
        {
            // Returns null for an unknown id instead of throwing.
            if (_tagsMapByID.ContainsKey(tagId))
                return _tagsMapByID[tagId];
            else
                return null;
        }

        public tags GetTagByName(string tagName)
        {
            // Returns null for an unknown name instead of throwing.
            if (_tagsMapByName.ContainsKey(tagName))
                return _tagsMapByName[tagName];
            else
                return null;
        }

        public List<tags> GetAllTags()
        {
            List<tags> returnValue = new List<tags>(_tagsMapByID.Values);
            // The root is kept in the id table for lookups but is not a real tag, so it is removed
            // from this copy.
            returnValue.Remove(_root);//Remove the root tag.
            return returnValue;
        }

        public tags GetRootTag()
        {
            return _root;
        }

        /// <summary>
        /// True when the ids are equal or the second id sits anywhere in the first tag's subtree,
        /// found by depth-first search; an unknown source id gives false.
        /// </summary>
        public bool IsTagDescestorOfTag(int sourceTagId, int potentialDescestorId)
        {
            if (sourceTagId == potentialDescestorId)
                return true;
            tags sourceTag = GetTagById(sourceTagId);
            if (sourceTag != null && sourceTag.Children != null)
            {
                foreach (tags child in sourceTag.Children)
                {
                    if (IsTagDescestorOfTag(child.tag_id, potentialDescestorId))
                        return true;
                }
            }
            return false;
        }

    }
}
