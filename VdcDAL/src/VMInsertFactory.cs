/*
 * Empty VMBaseFactory subclass; insert and every other member are inherited.
 */
using VdcDAL.DbBroker.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class VMInsertFactory :
        VMBaseFactory
    {
    }
}
