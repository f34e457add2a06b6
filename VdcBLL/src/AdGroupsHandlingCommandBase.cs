/*
 * Base for commands that act on one directory group. It takes the group id from the parameters,
 * loads the group record on first use, and caches both the record and its name; the name also
 * serves as the command description. The static helpers store a new group and apply its default
 * role. They also give a group a default general tag, with a permission bound to that tag, when
 * the group has no tag yet. Commands call initAdGroup before they read the group's tag.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    [CustomLogField("AdGroupName")]
    internal abstract class AdGroupsHandlingCommandBase : CommandBase
    {
        protected tags _tag;
        private ad_groups mGroup;
        private string mGroupName;

        protected AdElementParametersBase AdElementParameters
        {
            get { return Parameters as AdElementParametersBase; }
        }

        protected Guid GroupId
        {
            get { return AdElementParameters.AdElementId; }
        }

        internal AdGroupsHandlingCommandBase(AdElementParametersBase parameters)
            : base(parameters)
        {
            // Reads the name once so the group is loaded at construction; because AdGroup is
            // virtual, a subclass override answers here.
            var temp = AdGroupName;
        }

        public string AdGroupName
        {
            get
            {
                if (mGroupName == null && AdGroup != null)
                {
                    mGroupName = AdGroup.name;
                }
                return mGroupName;
            }
        }

        protected virtual ad_groups AdGroup
        {
            get
            {
                // An empty id yields null without a database call; only a found group is cached,
                // so a missing one is queried again on each read.
                if (mGroup == null && GroupId != Guid.Empty)
                {
                    mGroup = DbFacade.Instance.getAdGroup(GroupId);
                }
                return mGroup;
            }
        }

        protected override string Description
        {
            get { return AdGroupName; }
        }

        protected static void AddAdGroup(ad_groups adGroup)
        {
            DbFacade.Instance.addAdGroup(adGroup);
            UserCommandBase.ProcessAdElementDefaultRole(adGroup.id, adGroup.name);
        }

        public static void initAdGroup(ad_groups group, VdcActionParametersBase parameters)
        {
            if (!IsDefaultTagExists(group))
            {
                AddDefaultAdGroupTag(group, parameters);
            }
        }

        private static bool IsDefaultTagExists(ad_groups group)
        {
            tags tag = DbFacade.Instance.GetAdElementTagByAdElement(group.id);
            return (tag != null);
        }

        private static void AddDefaultAdGroupTag(ad_groups group, VdcActionParametersBase parameters)
        {
            ad_groups curr_group = group;
            tags tag = new tags();
            tag.description = "User tag: " + curr_group.id;
            tag.tag_name = curr_group.name;
            tag.IsReadonly = false;
            tag.parent_id = -1;
            tag.type = TagsType.GeneralTag;

            VdcReturnValueBase Result = Backend.Instance.RunAction(VdcActionType.AddTag, new TagsOperationParameters(tag) { SessionId = parameters.SessionId });
            if (Result.Succeeded)
            {
                Guid aroleId = new Guid("00000000-0000-0000-0001-000000000003");
                // Runs only if AddTag succeeded. It grants a fixed role on the group with no
                // object id, bound to the new tag through the tag_id of the object passed to
                // AddTag.
                Result = Backend.Instance.RunAction(VdcActionType.AddPermission, new PermissionsOperationsParametes(new permissions(curr_group.id, Guid.Empty, false, aroleId))
                { SessionId = parameters.SessionId, Tags = new System.Collections.Generic.List<int> { tag.tag_id } });
            }
        }
    }
}
