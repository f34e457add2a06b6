/*
 * Carries a Guid id and an int vm_pool_id as one value, filled by the constructor in that order;
 * both properties also have setters, so either part can be changed after construction.
 */
using System;

namespace VdcDAL
{
    internal class Deletetime_lease_vm_pool_mapIdentity 
    {
        private Guid idField;
        private int vm_pool_idField;

        public Deletetime_lease_vm_pool_mapIdentity(Guid id, int vm_pool_id)
        {
            idField = id;
            vm_pool_idField = vm_pool_id;
        }
        /// <summary>
        /// Getter for parameter id
        /// </summary>
		/// <returns>Guid</returns>
		public Guid Id
        {
            get { return idField; }
            set { idField = value; }
        }

        /// <summary>
        /// Getter for parameter vm_pool_id
        /// </summary>
		/// <returns>int</returns>
		public int Vm_pool_id
        {
            get { return vm_pool_idField; }
            set { vm_pool_idField = value; }
        }
    }
} 
