/*
 * Carries a Guid and an integer tag id together as one query value. Both are set by the
 * constructor and can be changed afterwards through Id and TagId, and neither value is validated.
 */
using System;


using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a type of identity for GettagsByAdElementAndTagType command using the given database.
    /// </summary>
    internal class GettagsByAdElementAndTagTypeIdentity
    {
        private Guid idField;

        private int tagIdField;

        /// <summary>
        /// Both arguments are stored as given, and the properties read and write these same two
        /// fields.
        /// </summary>
        public GettagsByAdElementAndTagTypeIdentity(Guid id, int tagId)
        {
            this.idField = id;
            this.tagIdField = tagId;
        }

        public Guid Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public int TagId
        {
            get
            {
                return this.tagIdField;
            }
            set
            {
                this.tagIdField = value;
            }
        }
    }
}
