using System;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    /// <summary>
    /// Command to Attach-Groups command dealing with Groups like attaching or detaching users from pool and others
    /// </summary>
    internal abstract class AdGroupsHandlingOperationBase : AdGroupsHandlingCommandBase
    {
     
        internal AdGroupsHandlingOperationBase(AdGroupElementParametersBase parameters)
            : base(parameters)
        {
            
        }

        protected AdGroupElementParametersBase AdGroupElementParameters
        {
            get { return Parameters as AdGroupElementParametersBase; }
        }

        /// <summary>
        /// get the ad-groups instance
        /// </summary>
        protected override ad_groups AdGroup
        {
            // Here the group comes from the parameters instead of a database lookup, so GroupId is
            // not used.
            get { return AdGroupElementParameters.AdGroup; }
        }

        /// <summary>
        /// Gives the current AD group a default permission if not exists already 
        /// </summary>
        internal static void AddAdGroupToDBWithPermissionIfNeeded(ad_groups AdGroup, String sessionId)
        {
            // The permission is added only when the group is not yet in the database. A group that
            // is already stored keeps the permissions it has.
            ad_groups dbgroup = DbFacade.Instance.getAdGroup(AdGroup.id);

            if (dbgroup == null)
            {
                Guid aroleId = new Guid("00000000-0000-0000-0001-000000000001");
                permissions permission = new permissions();
                permission.ad_element_id = AdGroup.id;
                permission.role_id = aroleId;
                PermissionsOperationsParametes permParam = new PermissionsOperationsParametes(permission , AdGroup);
                permParam.SessionId = sessionId;
                Backend.Instance.RunAction(VdcActionType.AddPermission, permParam);
            }
        }
    }
}
