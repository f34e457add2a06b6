/*
 * Holds two strings, entity and status, as one parameter object; the constructor sets both and the
 * Entity and Status properties read or replace them, with no check for null or empty values.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetSystemStatisticsIdentity
    {
        private string entityField;
        private string statusField;
        public GetSystemStatisticsIdentity(string entity, string status)
        {
            this.entityField = entity;
            this.statusField = status;
        }

        public string Entity { get { return entityField; } set { entityField = value; } }
        public string Status { get { return statusField; } set { statusField = value; } }
    }
}
