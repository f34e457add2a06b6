/*
 * Inherits AuditLogBaseFactory's update command and name mapping unchanged, adding nothing.
 */
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    class AuditLogUpdateFactory : AuditLogBaseFactory
    {

    }
}
