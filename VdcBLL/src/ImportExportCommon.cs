/*
 * Checks that a storage domain, or a storage pool's domain list, can be found in the database.
 * When the lookup returns null, the matching error message is added to the caller's list and the
 * check returns false.
 */
using System;
using System.Collections.Generic;
using VdcCommon;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class ImportExportCommon
    {

        internal static bool CheckStorageDomain(Guid storageDomainId, List<string> messages)
        {
            bool retValue = false;
            retValue = !(DbFacade.Instance.GetStorageDomainStaticById(storageDomainId) == null);
            if (retValue == false)
                messages.Add(VdcBllMessages.ERROR_CANNOT_FIND_STORAGE_DOMAIN.ToString());

            return retValue;
        }

        internal static bool CheckStoragePool(Guid storagePoolId, List<string> messages)
        {
            bool retValue = false;
            // A pool counts as found when its domain-list lookup returns a non-null result. There
            // is no direct lookup of the pool itself.
            retValue = !(DbFacade.Instance.GetStorageDomainsByStoragePool(storagePoolId) == null);
            if (retValue == false)
                messages.Add(VdcBllMessages.ERROR_CANNOT_FIND_STORAGE_POOL.ToString());

            return retValue;
        }

    }
}
