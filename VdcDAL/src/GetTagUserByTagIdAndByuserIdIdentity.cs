/*
 * Bundles an int tag_id and a Guid user_id so both travel as one argument; the constructor sets
 * them in that order and the properties, which also have setters, expose them.
 */
using System;

namespace VdcDAL
{
    internal class GetTagUserByTagIdAndByuserIdIdentity 
    {
        private int tag_idField;
        private Guid user_idField;


        public GetTagUserByTagIdAndByuserIdIdentity(int tag_id, Guid user_id)
        {
            tag_idField = tag_id;
            user_idField = user_id;


        }
        /// <summary>
        /// Getter for parameter tag_id
        /// </summary>
		/// <returns>int</returns>
		public int Tag_id
        {
            get { return tag_idField; }
            set { tag_idField = value; }
        }

        /// <summary>
        /// Getter for parameter user_id
        /// </summary>
		/// <returns>Guid</returns>
		public Guid User_id
        {
            get { return user_idField; }
            set { user_idField = value; }
        }
    }
} 
