/*
 * Manages the link between directory users and this system's database user records for
 * user-related commands. A command finds its user's id in its parameters and reads the user's name
 * lazily from the database. The static helpers can create a database user from a directory user,
 * together with a default user tag and a permission tied to that tag. If the tag step fails, the
 * new user row is deleted again. Other helpers remove the default tag or a user's permissions, and
 * check whether a VM can be attached to a user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcBackendUtils;
using VdcDAL;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using VdcDAL.AdBroker;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcCommon.Users;
using VdcCommon.Errors;

namespace VdcBLL
{
    /// <summary>
    /// The attribute names the AdUserName property, which reads the user's name from the database,
    /// so the log entry can show that name instead of the raw id.
    /// </summary>
    [CustomLogField("AdUserName")]
    internal abstract class UserCommandBase : CommandBase
    {
        string mAdUserName;
        #region Constructors
        internal UserCommandBase()
        {
        }

        internal UserCommandBase(AdElementParametersBase parameters)
            : base(parameters)
        {
        }

        #endregion

        /// <summary>
        /// Null when the command was built with the parameterless constructor or with parameters of
        /// another type; AdUserId then throws.
        /// </summary>
        protected AdElementParametersBase UserCommandParameters { get { return Parameters as AdElementParametersBase; } }

        protected override string Description { get { return AdUserName; } }

        public string AdUserName
        {
            get
            {
                // Only a found name is cached. If no user row exists, the field stays null and
                // each later read queries the database again.
                if (mAdUserName == null)
                {
                    DbUser user = DbFacade.Instance.GetUserByUserId(AdUserId);
                    if (user != null)
                    {
                        mAdUserName = user.username;
                    }
                }
                return mAdUserName;
            }
        }


        protected Guid AdUserId
        {
            get
            {
                return UserCommandParameters.AdElementId;
            }
        }

        /// <summary>
        /// Same as the three-argument overload with useSelfPermission false, so the tag permission
        /// is added through AddPermission.
        /// </summary>
        public static DbUser initUser(VdcUser vdcUser, String sessionId)
        {
            return initUser(vdcUser, false, sessionId);
        }

        public static DbUser initUser(VdcUser vdcUser, bool useSelfPermission, String sessionId)
        {
            // Looks in the database first and goes to the directory only for an unknown id. A user
            // the directory does not know raises ENTITY_NOT_FOUND instead of returning null. A
            // null result can still come back when AddDbUser rolls the user back.
            DbUser user = DbFacade.Instance.GetUserByUserId(vdcUser.UserId);
            if (user == null)
            {
                AdUser adUser = (AdUser)ADFactory.Instance.RunAdAction(AdActionType.GetAdUserByUserId, new AdSearchByIdParameters(sessionId, vdcUser.DomainControler, vdcUser.UserId)).ReturnValue;
                if (adUser == null)
                {
                    throw new VdcBLLException(VdcBllErrors.ENTITY_NOT_FOUND);
                }
                user = AddDbUser(adUser, VdcRole.None, useSelfPermission, sessionId);
            }

            return user;
        }

        internal static DbUser AddDbUser(AdUser adUser, VdcRole vdcRole, bool useSelfPermission, String sessionId)
        {
            DbUser dbUser = new DbUser(adUser);
            // The user row is written before the tag and permission, and deleted again if either
            // fails. In that case the method returns null.
            DbFacade.Instance.AddDbUser(dbUser);
            if (!AddDefaultUserTag(adUser, useSelfPermission, sessionId))
            {
                DbFacade.Instance.RemoveDbUser(dbUser.user_id);
                dbUser = null;
            }

            return dbUser;
        }

        internal static void RemoveDefaultUserTag(Guid adUserId)
        {
            List<tags> tagsList = DbFacade.Instance.GetTagsByAdElementId(adUserId.ToString());
            // Only the first tag of type AdElementTag is removed; other tags on the element stay.
            tags defaultTag = tagsList.FirstOrDefault(t => t.type == TagsType.AdElementTag);
            if (defaultTag != null)
            {
                DbFacade.Instance.RemoveTag(defaultTag.tag_id);
            }

        }

        internal static bool AddDefaultUserTag(AdUser adUser, bool useSelfPermission, String sessionId)
        {
            //Adding the "TagType.User" tag to the Tags data base for the current user
            tags newTag = new tags();
            // The tag is named after the directory user name and has no parent (-1).
            newTag.description = "User tag: " + adUser.UserId;
            newTag.tag_name = adUser.UserName;
            newTag.IsReadonly = false;
            newTag.parent_id = -1;
            newTag.type = TagsType.AdElementTag;

            Guid userRoleId = new Guid("00000000-0000-0000-0001-000000000003");

            permissions newpermission = new permissions(adUser.UserId, Guid.Empty, false, userRoleId);
            PermissionsOperationsParametes permissionOp = new PermissionsOperationsParametes(newpermission);
            permissionOp.ShouldBeLogged = false;
            permissionOp.ParentCommand = useSelfPermission ? VdcActionType.AddSelfPermission : VdcActionType.AddPermission;

            TagsOperationParameters tagParam = new TagsOperationParameters(newTag);
            tagParam.ShouldBeLogged = false;
            tagParam.SessionId = sessionId;

            // The permission runs only after AddTag succeeds, because it is tied to the new tag
            // through newTag.tag_id, read after AddTag ran. The value of ParentCommand also picks
            // which action runs.
            VdcReturnValueBase result = Backend.Instance.RunAction(VdcActionType.AddTag, tagParam);
            if (result.Succeeded)
            {
                permissionOp.Tags = new List<int>() { newTag.tag_id };
                permissionOp.SessionId = tagParam.SessionId;

                result = Backend.Instance.RunAction(permissionOp.ParentCommand, permissionOp);
            }

            // False if either AddTag or the permission action failed; AddDbUser then rolls the
            // user back.
            return result.Succeeded;
        }

        internal static void ProcessAdElementDefaultRole(Guid adElementId, String userName)
        {
            //Check if he is also USER
            SearchParameters searchParameters = new SearchParameters(string.Format("user:name = {0} or usrname = {1}", userName, userName), SearchType.DBUser);
            // Raises the result limit so the search is not cut short by a default count.
            searchParameters.MaxCount = int.MaxValue;
            List<IVdcQueryable> retVal = (List<IVdcQueryable>)Backend.Instance.RunQuery(VdcQueryType.Search, searchParameters).ReturnValue;
            // Only the first search hit is checked for being a DbUser. If it is, every permission
            // held by the element is removed, one RemovePermission action each.
            if (retVal != null && retVal.Count > 0 && retVal[0] is DbUser)
            {
                List<permissions> perms = DbFacade.Instance.GetPermissionsByAdElementId(adElementId);
                foreach (permissions p in perms)
                {
                    Backend.Instance.RunAction(VdcActionType.RemovePermission, new PermissionsOperationsParametes(p));
                }
            }
        }

        internal static bool CanAttachVmTo(Guid vmId, List<string> message)
        {
            bool returnValue = true;
            VmStatic vm = DbFacade.Instance.GetVmStaticById(vmId);
            if (vm == null)
            {
                message.Add(VdcBllMessages.VM_NOT_EXISTS.ToString());
                returnValue = false;
            }

            // Runs even when the VM was not found, so both messages can be added and the caller
            // sees every reason at once.
            if (DbFacade.Instance.GetVmPoolsMapByVmGuid(vmId) != null)
            {
                returnValue = false;
                message.Add(VdcBllMessages.VM_TO_ATTACH_ALREADY_ATTACHED_TO_POOL.ToString());
            }

            return returnValue;
        }
    }
}
