/*
 * Shared base for tag commands. It reads TagId from the parameters, lazily loads and caches the
 * matching tag row, and exposes that row's name for the TagName custom log field. It also holds
 * the noActionDone flag, which derived attach and detach commands clear once they change a
 * mapping.
 */
using System.Linq;
using VdcCommon.Errors;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// This is base class which all tags commands should derive from
    /// This class derives from CommandBase.
    /// </summary>
    [CustomLogField("TagName")]
    internal abstract class TagsCommandBase : CommandBase
    {
        private tags mTag;

        protected virtual tags Tag
        {
            get
            {
                // Only a tag that is found gets cached. While the row is missing, each read
                // queries again. A null TagId returns null without any query.
                if (mTag==null)
                {
                    if (TagId!=null)
                    {
                        mTag = DbFacade.Instance.GetTagByTagId((int)TagId);
                    }
                }
                return mTag;
            }
        }

        protected int? TagId
        {
            get { return TagsActionParameters.TagId; } 
        }

        public string TagName
        {
            get
            {
                if (Tag == null)
                {
                    return null;
                }
                else
                {
                    return Tag.tag_name;
                }            
            }
        }

        internal TagsCommandBase(TagsActionParametersBase parameters):base(parameters){}

        private TagsActionParametersBase TagsActionParameters
        {
            get { return Parameters as TagsActionParametersBase; }
        }

        /// <summary>
        /// Starts true and is set false by derived commands when they actually write or remove a
        /// mapping. Their audit getters read it to tell "nothing to do" apart from success.
        /// </summary>
        protected bool noActionDone = true;


    }
}
