/*
 * Removes a VM's exported copy from an export storage domain. CanDoAction requires that the domain
 * exists in the given pool, is Active and is an export domain. It then resolves the VM's name,
 * either from a database VM that is not image-locked or from the export domain's listing.
 * ExecuteVmCommand removes the VM's entry through the SPM and then removes its disk images, after
 * pointing each disk at the export domain and pool. The end step is not logged and reports
 * success.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class RemoveVmFromImportExportCommand : RemoveVmCommand
    {
        /// <summary>
        /// The VM id from the parameters also becomes the entity id, and the storage domain id is
        /// taken from the parameters.
        /// </summary>
        internal RemoveVmFromImportExportCommand(RemoveVmFromImportExportParamenters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
            parameters.EntityId = parameters.VmId;
            StorageDomainId = parameters.StorageDomainId;
        }

        private RemoveVmFromImportExportParamenters RemoveVmFromImportExportParameters
        {
            get
            {
                return Parameters as RemoveVmFromImportExportParamenters;
            }
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;

            // The action and type tags are added up front, so they accompany whichever failure
            // follows.
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__REMOVE.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());

            storage_domains storageDomain = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(RemoveVmFromImportExportParameters.StorageDomainId, RemoveVmFromImportExportParameters.StoragePoolId);
            if (returnValue && storageDomain == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXIST.ToString());
                returnValue = false;
            }

            // A domain with no status counts as not Active.
            if (returnValue && (storageDomain.status == null || storageDomain.status.Value != StorageDomainStatus.Active))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_STATUS_ILLEGAL.ToString());
                returnValue = false;
            }

            if (returnValue && storageDomain.storage_domain_type != StorageDomainType.ImportExport)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXPORT_DOMAIN.ToString());
                returnValue = false;
            }

            if (returnValue)
            {
                // When the VM also exists in the database, it must not be ImageLocked; that case
                // is reported as running. The name is then read from Vm.
                VmDynamic vmDynamic = DbFacade.Instance.GetVmDynamicById(RemoveVmFromImportExportParameters.VmId);
                if (vmDynamic != null)
                {
                    VmName = Vm.vm_name;
                    returnValue = vmDynamic.status != VMStatus.ImageLocked;
                    if (!returnValue)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_IS_RUNNING.ToString());
                    }
                }
                else
                {
                    // Otherwise the export domain listing, restricted to this VmId, must return
                    // exactly one VM. A failed query or a null result fails the check in the same
                    // way.
                    VdcQueryReturnValue ret =
                        Backend.Instance.RunQuery(VdcQueryType.GetVmsFromExportDomain,
                                                  new GetAllFromExportDomainQueryParamenters(
                                                      RemoveVmFromImportExportParameters.StoragePoolId,
                                                      RemoveVmFromImportExportParameters.StorageDomainId)
                                                      {GetAll = true, Ids = new List<Guid>() {VmId}});
                    if (ret.Succeeded && ret.ReturnValue != null)
                    {
                        List<VM> vms =
                            (List<VM>)ret.ReturnValue;
                        if (vms.Count != 1)
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_DOES_NOT_EXIST_IN_EXPORT_DOMAIN.ToString());
                            returnValue = false;
                        }
                        else
                        {
                            VmName = vms[0].vm_name;
                        }
                    }
                    else
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_DOES_NOT_EXIST_IN_EXPORT_DOMAIN.ToString());
                        returnValue = false;                        
                    }
                }
            }

            return returnValue;
        }

        protected override void ExecuteVmCommand()
        {

            RemoveVmInSpm(RemoveVmFromImportExportParameters.StoragePoolId, VmId, RemoveVmFromImportExportParameters.StorageDomainId);

            // Disks come from the parameters' VM drive map. The list is new, but the disk objects
            // are the map's own, so the domain and pool set below also change them before
            // RemoveVmImages uses them.
            List<DiskImage> DiskList = new List<DiskImage>(RemoveVmFromImportExportParameters.Vm.DiskMap.Values);

            foreach (DiskImage disk in DiskList)
            {
                disk.storage_id = RemoveVmFromImportExportParameters.StorageDomainId;
                disk.storage_pool_id = RemoveVmFromImportExportParameters.StoragePoolId;
            }

            RemoveVmImages(DiskList);

            Succeeded = true;
        }

        /// <summary>
        /// Reports removal or failure based only on Succeeded, whatever the action state.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_REMOVE_VM_FROM_IMPORT_EXPORT;
                }
                else
                {
                    return AuditLogType.USER_REMOVED_VM_FROM_IMPORT_EXPORT;
                }
            }
        }

        /// <summary>
        /// The end step is not logged and always reports success.
        /// </summary>
        protected override void EndVmCommand()
        {
            CommandShouldBeLogged = false;
            Succeeded = true;
        }
    }
}
