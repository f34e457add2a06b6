/*
 * Provides a base for commands that run their work through Execute and may join the ambient
 * System.Transactions transaction. A subclass marked with TransactiveAttribute, directly or
 * through inheritance, is enlisted as a volatile participant before ExecuteCommand runs. The
 * transaction then calls Prepare, Commit, Rollback or InDoubt. By default these only vote prepared
 * or acknowledge, and Rollback also logs the command name.
 */
using System;

using System.Reflection;
using System.Transactions;

using VdcUtils;

namespace VdcDAL
{
    [AttributeUsage(AttributeTargets.Class,
        AllowMultiple = false, Inherited = true)]

    public class TransactiveAttribute : Attribute
    {
        public TransactiveAttribute()
        {
        }
    }

    public abstract class VdcCommandBase : IEnlistmentNotification
    {
        abstract protected void ExecuteCommand();

        private bool Transactive
        {
            get
            {
                object[] transactive = GetType().GetCustomAttributes(typeof(TransactiveAttribute), true);

                return transactive.Length != 0;
            }
        }

        protected string CommandName
        {
            get
            {
                // For a class named StartVmCommand this yields StartVm; every occurrence of
                // "Command" in the name is removed, not only a trailing one.
                return GetType().Name.Replace("Command", "");
            }
        }

        public virtual Object ReturnValue
        {
            set
            {
            }
            get
            {
                return null;
            }
        }

        public void Execute()
        {
            // Without an ambient transaction, or without the attribute, the command runs
            // unenlisted and no rollback is logged for it.
            if (Transactive && Transaction.Current != null)
            {
                Transaction.Current.EnlistVolatile(this, EnlistmentOptions.None);
            }

            try
            {
                this.ExecuteCommand();
            }
            catch
            {
                throw;
            }
        }

        public Object ExecuteWithReturnValue()
        {
            this.Execute();
            return this.ReturnValue;
        }

        #region IEnlistmentNotification Members

        public virtual void Prepare(PreparingEnlistment preparingEnlistment)
        {
            preparingEnlistment.Prepared();
        }

        public virtual void Commit(Enlistment enlistment)
        {
            enlistment.Done();
        }

        public virtual void Rollback(Enlistment enlistment)
        {
            QLogger.Instance.ErrorFormat("Command {0} Rollbacked", CommandName);

            enlistment.Done();
        }

        public virtual void InDoubt(Enlistment enlistment)
        {
            enlistment.Done();
        }

        #endregion
    }
}
