/*
 * Base for commands that receive a whole storage pool object in their parameters. StoragePool is
 * read from that object rather than loaded from the database, and validation adds the
 * locked-object message before deferring to the inherited checks.
 */
using VdcCommon.VdcAction;
using VdcDAL;

namespace VdcBLL
{
	internal abstract class StoragePoolManagementCommandBase : StorageHandlingCommandBase
    {
	    internal StoragePoolManagementCommandBase(StoragePoolManagementParameter parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// The "as" cast yields null for other parameter types, so this property then throws
        /// NullReferenceException.
        /// </summary>
        public override storage_pool StoragePool=> StoragePoolManagementParameterData.StoragePool;

        protected StoragePoolManagementParameter StoragePoolManagementParameterData => Parameters as StoragePoolManagementParameter;

        protected override bool CanDoAction()
        {
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_LOCKED_OBJECT.ToString());
            return base.CanDoAction();
        }

	}

}
