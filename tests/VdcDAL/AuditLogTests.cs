using System;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using Xunit;

namespace Tests.VdcDAL
{
    public class AuditLogTests
    {
        [Fact]
        public void AuditLogDirectorWritesAnEntryThatReadsBack()
        {
            // The window starts two seconds early so the entry written next falls inside it.
            DateTime before = DateTime.Now.AddSeconds(-2);
            // The unique user name singles out this entry among others logged in the same window.
            AuditLogableBase logable = new AuditLogableBase { UserName = "dal-test-" + Guid.NewGuid().ToString("N").Substring(0, 8) };

            AuditLogDirector.log(logable, AuditLogType.USER_ADD_BOOKMARK);

            AuditLog entry = DbFacade.Instance.GetAuditLogLaterThenDate(before).Single(l => l.user_name == logable.UserName);
            Assert.Equal(AuditLogType.USER_ADD_BOOKMARK, entry.log_type);
            Assert.Contains(logable.UserName, entry.message);
            // The entry is removed so reruns do not pile up rows.
            DbFacade.Instance.RemoveAuditLog((int)entry.audit_log_id);
        }

        [Fact]
        public void AuditLogDirectorStoresThePoolNameOfTheEntry()
        {
            DateTime before = DateTime.Now.AddSeconds(-2);
            AuditLogableBase logable = new AuditLogableBase { UserName = "dal-test-" + Guid.NewGuid().ToString("N").Substring(0, 8) };
            // The pool name is derived from the unique user name, so it is unique per run too.
            logable.StoragePool = new storage_pool("", Guid.NewGuid(), "pool-" + logable.UserName, 0, 0);

            AuditLogDirector.log(logable, AuditLogType.USER_ADD_BOOKMARK);

            AuditLog entry = DbFacade.Instance.GetAuditLogLaterThenDate(before).Single(l => l.user_name == logable.UserName);
            // The entry is removed before asserting, so a failed assertion still leaves no row
            // behind.
            DbFacade.Instance.RemoveAuditLog((int)entry.audit_log_id);
            Assert.Equal("pool-" + logable.UserName, entry.storage_pool_name);
        }
    }
}
