/*
 * Base class for image commands whose IRS call returns a single uuid. Subclasses store that reply
 * in uuidReturn, and this class exposes it as ReturnValueFromBroker and takes ReturnStatus from
 * its mStatus. Subclasses that make a volume record its id in mCreatedImageId. Rollback uses that
 * id to delete the volume and then goes on with the base rollback.
 */
using VdcCommon.Errors;
using VdcCommon.VDSCommands;
using System.Transactions;
using VdcCommon.Interfaces;
using VdcCommon.AsyncTasks;

namespace VdsBroker
{
    internal abstract class IrsCreateCommand : IrsBrokerCommand
    {

        StoragePoolDomainAndGroupIdBaseVDSCommandParameters CreateParameters
        {
            get { return Parameters as StoragePoolDomainAndGroupIdBaseVDSCommandParameters; }
        }

        /// <summary>
        /// Stays string.Empty until a subclass records the volume it created; Rollback reads it.
        /// </summary>
        protected string mCreatedImageId = string.Empty;

        public IrsCreateCommand(StoragePoolDomainAndGroupIdBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return uuidReturn.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return uuidReturn; }
        }
        

        /// <summary>
        /// Calls IrsBrokerCommand's Rollback directly, past this class's override.
        /// </summary>
        protected void BaseRollback(Enlistment enlistment)
        {
            base.Rollback(enlistment);
        }

        public override void Rollback(Enlistment enlistment)
        {
            try
            {
                // Deletes only the recorded volume, with post-zero "false". Any exception is
                // swallowed, so a failed delete still lets the base rollback run.
                IrsProxy.deleteVolume(CreateParameters.StorageDomainId.ToString(), CreateParameters.StoragePoolId.ToString(), CreateParameters.ImageGroupId.ToString(), new string[] { mCreatedImageId }, "false");
            }
            catch
            {
                //Nothing to do
            }
            BaseRollback(enlistment);

        }

        protected OneUuidReturnForXmlRpc uuidReturn;

    }
}
