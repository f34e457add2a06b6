/*
 * Identical to VMBaseFactory: row mapping and commands are inherited without change.
 */
using VdcDAL.DbBroker.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class GetVmByImageGroupIdFactory :
        VMBaseFactory
    {
    }
}
