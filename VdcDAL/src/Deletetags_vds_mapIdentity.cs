/*
 * Carries the pair of integer keys, a tag id and a vds id, that name one tags_vds_map row to
 * delete; the constructor stores both and the properties read or replace them.
 */
namespace VdcDAL
{
    /// <summary>
    /// Identity class for tags_vds_map
    /// </summary>
    internal class Deletetags_vds_mapIdentity
    {
        #region Private Members
        private int tag_idField;
        private int vds_idField;
        #endregion

        public Deletetags_vds_mapIdentity(int tag_id, int vds_id)
        {
            tag_idField = tag_id;
            vds_idField = vds_id;
        }

        #region Public Attributes

        public int Tag_id
        {
            get { return tag_idField; }
            set { tag_idField = value; }
        }

        public int Vds_id
        {
            get { return vds_idField; }
            set { vds_idField = value; }
        }
        #endregion
    }
}
