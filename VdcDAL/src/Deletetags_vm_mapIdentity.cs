/*
 * Holds the key pair for a tag-to-VM map entry, an int tag id and a Guid VM id. The constructor
 * sets both together, and the properties read or replace each one without any checks.
 */
using System;

namespace VdcDAL
{
    internal class Deletetags_vm_mapIdentity
    {
        private int tag_idField;
        public int Tag_id
        {
            get
            {
                return this.tag_idField;
            }
            set
            {
                this.tag_idField = value;
            }
        }

        private System.Guid vm_idField;
        public System.Guid Vm_id
        {
            get
            {
                return this.vm_idField;
            }
            set
            {
                this.vm_idField = value;
            }
        }
        public Deletetags_vm_mapIdentity(int tag_id, System.Guid vm_id)
        {
            this.tag_idField = tag_id;
            this.vm_idField = vm_id;
        }
    }
    }
