/*
 * Holds a storage id and a storage pool id as one key object; the constructor sets both, and the
 * properties read or replace them through private backing fields with no checks on either value.
 */
using System;
using System.Data.SqlClient;
using System.Data.Common;
using System.Transactions;

namespace VdcDAL
{
    internal class Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity
    {

        public Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity(Guid storage_id, Guid storage_pool_id)
        {
            storage_idField = storage_id;
            storage_pool_idField = storage_pool_id;
        }



        private Guid storage_idField;

        public Guid Storage_id
        {
            get { return storage_idField; }
            set { storage_idField = value; }
        }

        private Guid storage_pool_idField;

        public Guid Storage_pool_id
        {
            get { return storage_pool_idField; }
            set { storage_pool_idField = value; }
        }
    }
}
