/*
 * A plain holder pairing a domain Guid with an integer code; both are settable and start at
 * Guid.Empty and zero.
 */
using System;

namespace VdcDAL
{
    public class VDSDomainsData
    {
        #region ctor

        public VDSDomainsData()
        {
        }

        #endregion

        #region Properties

        private Guid domain_idField;
        public Guid DomainId
        {
            get { return domain_idField; }
            set { domain_idField = value; }
        }

        private int code;
        public int Code
        {
            get { return code; }
            set { code = value; }
        }

        #endregion
    }
}
