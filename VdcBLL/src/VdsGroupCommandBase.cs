/*
 * Supplies the cluster record and shared validation for cluster commands. VdsGroupCommandBase
 * loads the cluster by the ID in the parameters and caches it. VdsGroupOperationCommandBase
 * returns the record carried in the parameters instead, so add and update commands read and modify
 * the same object they later save. The base CanDoAction adds the PERFORM action message and
 * returns true; derived commands call it first and add their own checks.
 */
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;
using System.Transactions;

namespace VdcBLL
{
    [CustomLogField("VdsGroupName")]
    internal abstract class VdsGroupCommandBase : CommandBase
    {
        private VDSGroup _vdsGroup = null;

        internal VdsGroupCommandBase(VdsGroupParametersBase parameters) : base(parameters)
        {
        }

        protected VdsGroupParametersBase VdsGroupParameters
        {
            get { return Parameters as VdsGroupParametersBase; }
        }

        protected virtual VDSGroup VdsGroup
        {
            get
            {
                // A null result is not cached, so a missing cluster is queried again on every
                // access.
                if (_vdsGroup == null)
                {
                    _vdsGroup = DbFacade.Instance.GetVDSGroupsByGroupId(VdsGroupParameters.VdsGroupId);
                }
                return _vdsGroup;
            }
        }

        // field for logging
        public string VdsGroupName
        {
            get
            {
                return VdsGroup != null ? VdsGroup.name : null;
            }
        }

        protected override bool CanDoAction()
        {
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__PERFORM.ToString());
            return true;
        }

        /// <summary>
        /// Sets is_initialized to whether the cluster has at least one host and saves only when the
        /// stored flag differs. For example, a false flag on a cluster with two hosts becomes true
        /// and is saved. A missing cluster is ignored.
        /// </summary>
        internal static void HandleVdsGroupInitialization(int vdsGroupId)
        {
            VDSGroup group = DbFacade.Instance.GetVDSGroupsByGroupId(vdsGroupId);
            if (group != null)
            {
                bool shouldInitialzie = DbFacade.Instance.getVdsStaticByVdsGroupId(vdsGroupId).Count > 0;
                // If DB's is_initialized doesn't match reality updating 
                if (group.is_initialized != shouldInitialzie)
                {
                    group.is_initialized = shouldInitialzie;
                    DbFacade.Instance.SaveVDSGroups(group);
                }
            }
        }
    }

    internal abstract class VdsGroupOperationCommandBase : VdsGroupCommandBase
    {
        internal VdsGroupOperationCommandBase(VdsGroupOperationParameters parameters) : base(parameters)
        {
        }

        protected VdsGroupOperationParameters VdsGroupOperationParametersData
        {
            get { return Parameters as VdsGroupOperationParameters; }
        }

        protected override VDSGroup VdsGroup
        {
            get { return VdsGroupOperationParametersData.VdsGroup; }
        }

        /// <summary>
        /// A zero or negative overcommit value is replaced with the configured default. The add and
        /// update commands call this before inserting or saving.
        /// </summary>
        protected void CheckMaxMemoryOverCommitValue()
        {
            if (VdsGroup.max_vds_memory_over_commit <= 0)
            {
                VdsGroup.max_vds_memory_over_commit = Config.GetValue<int>(VdcUtils.ConfigValues.MaxVdsMemOverCommit);
            }
        }
    }
}
