/*
 * Adds LUNs to an active block storage domain. CanDoAction rejects NFS and POSIXFS domains. It
 * then runs the ConnectAllHostsToLun action, so the hosts are connected during validation, and
 * stores the LUN records that action returns in the parameters. ExecuteCommand relies on that
 * list: it locks the domain, processes each LUN in the database, asks the hosts to extend the
 * domain with the LUN ids and marks the domain Active on success.
 */
using System.Collections.Generic;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;

namespace VdcBLL
{
    internal class ExtendSANStorageDomainCommand : StorageDomainCommandBase
    {
        internal ExtendSANStorageDomainCommand(ExtendSANStorageDomainParameters parameters)
            : base(parameters)
        {
            parameters.SessionId = Parameters.SessionId;
        }

        private ExtendSANStorageDomainParameters ExtendSANStorageDomainParametersData
        {
            get { return Parameters as ExtendSANStorageDomainParameters; }
        }

        protected override void ExecuteCommand()
        {
            SetStorageDomainStatus(StorageDomainStatus.Locked);

            // LunsList is filled only by CanDoAction, which must run first.
            foreach (LUNs lun in ExtendSANStorageDomainParametersData.LunsList)
            {
                ProceedLUNInDb(lun);
            }

            // StoragePoolId.Value requires the domain to have a pool id.
            if (Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.ExtendStorageDomain,
                           new ExtendStorageDomainVDSCommandParameters(StoragePoolId.Value, StorageDomain.id, ExtendSANStorageDomainParametersData.LunIds)).Succeeded)
            {
                SetStorageDomainStatus(StorageDomainStatus.Active);
                Succeeded = true;
            }
        }

        protected override bool CanDoAction()
        {
            base.CanDoAction();
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_CONNECTION_NOT_EXIST.ToString());

            bool returnValue = CheckStorageDomain() && CheckStorageDomainStatus(StorageDomainStatus.Active);

            // File-based domains cannot be extended with LUNs, and this failure returns before any
            // host is touched.
            if (returnValue &&
                (StorageDomain.storage_type == StorageType.NFS || StorageDomain.storage_type == StorageType.POSIXFS))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_TYPE_NOT_SUPPORTED_FOR_GROCEDURE.ToString());
                returnValue = false;
                return returnValue;
            }

            if (!returnValue)
            {
                return returnValue;
            }

            // The LUN ids are passed in a new parameters object for the same domain; the action's
            // return value is the list of LUN records.
            VdcReturnValueBase returnValueBase = Backend.Instance.RunAction(VdcActionType.ConnectAllHostsToLun,
                                                   new ExtendSANStorageDomainParameters(ExtendSANStorageDomainParametersData.StorageDomainId, ExtendSANStorageDomainParametersData.LunIds));
            if (!returnValueBase.Succeeded)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_EXTEND_STORAGE_SERVER_CONNECTION_ALREADY_EXISTS.ToString());
                returnValue = false;
            }
            else
            {
                // The connect action has already set the domain's storage value as the volume
                // group of each record.
                ExtendSANStorageDomainParametersData.LunsList = (List<LUNs>)returnValueBase.ActionReturnValue;                                   
            }
            return returnValue;
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_EXTENDED_STORAGE_DOMAIN : AuditLogType.USER_EXTEND_STORAGE_DOMAIN_FAILED_INVALID_SERVER_LOGIN;
            }
        }
    }
}
