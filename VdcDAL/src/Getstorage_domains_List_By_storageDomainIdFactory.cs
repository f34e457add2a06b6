/*
 * Reuses the storage_domains row mapping of Getstorage_domains_By_storagePoolIdFactory as is and
 * adds nothing.
 */
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getstorage_domains_List_By_storageDomainIdFactory : Getstorage_domains_By_storagePoolIdFactory
    {

	}
}
