/*
 * Carries a tag id and a vds id together as one identity value; the constructor fills both fields
 * and the read-write properties expose them, so either half can still be replaced after
 * construction.
 */
namespace VdcDAL
{
	using System.Data.Common;
    using VdcDAL.DbBroker.Generic;

    /// <summary>
	/// Identity class used for call(s) to stored procedure GetTagVdsBytagIdAndByVdsId.
	/// </summary>
	internal class GetTagVdsBytagIdAndByVdsIdIdentity
	{
        private int tag_idField;
        
        private int vds_idField;
        
        public GetTagVdsBytagIdAndByVdsIdIdentity(int tag_id, int vds_id)
        {
            this.tag_idField = tag_id;
            this.vds_idField = vds_id;
            
        }

        public int Tag_id { get { return this.tag_idField; } set { this.tag_idField = value; } }
        
        public int Vds_id { get { return this.vds_idField; } set { this.vds_idField = value; } }
        
    }
}
