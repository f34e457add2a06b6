/*
 * Exposes VdcOption reads and writes over the generic Repository. Each method creates the factory
 * for its operation and hands it, with the key, identity or entity, to the matching base call
 * (Find, FindOne, Add, Remove or Save). On SqlException it passes the same factory to
 * HandleSqlException, where the factory maps database parameter names back to entity properties.
 * HandleSqlException always throws, so the empty list or new VdcOption returned after each catch
 * only satisfies the compiler.
 */
namespace VdcDAL
{
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Xml.Serialization;

using VdcDAL.DbBroker.Generic;

    public class VdcOptionRepository : Repository<VdcOption>
    {
        private string databaseName = null;

        public VdcOptionRepository(string databaseName) : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        /// <summary>
        /// NullableIdentity carries no key; it only fills the identity slot that Find requires.
        /// </summary>
        public List<VdcOption> GetAllFromVdcOption()
        {
            ISelectionFactory<NullableIdentity> factory = new GetAllFromVdcOptionSelectionFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return base.Find(factory, new GetAllFromVdcOptionFactory(), nullableIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<VdcOption>(); 
        }

        /// <summary>
        /// The caller's query text is the identity for DbCommandFromSqlSelectionFactory. The rows
        /// are built by GetAllFromVdcOptionFactory, the same entity factory that
        /// GetAllFromVdcOption uses.
        /// </summary>
        public List<VdcOption> GetVdcOptionBySql(string query)
        {
            ISelectionFactory<string> factory = new DbCommandFromSqlSelectionFactory();
            try
            {
                return base.Find(factory, new GetAllFromVdcOptionFactory(), query);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<VdcOption>(); 
        }
        public VdcOption GetVdcOptionById(int option_id)
        {
            ISelectionFactory<int> factory = new GetVdcOptionByIdSelectionFactory();
            try
            {
                return base.FindOne(factory, new GetVdcOptionByIdFactory(), option_id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new VdcOption(); 
        }

        public VdcOption GetVdcOptionByName(string option_name, string option_version)
        {
            ISelectionFactory<VdcOption> factory = new GetVdcOptionByNameSelectionFactory();
            try
            {
                // A blank VdcOption serves as the lookup key. Only option_name and version are
                // set; every other field keeps its default.
                VdcOption vdcOptionIdentity = new VdcOption();
                vdcOptionIdentity.option_name = option_name;
                vdcOptionIdentity.version = option_version;
                return base.FindOne(factory, new GetVdcOptionByNameFactory(), vdcOptionIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new VdcOption(); 
        }
        public void Add(VdcOption vdcOption)
        {
            VdcOptionInsertFactory factory = new VdcOptionInsertFactory();
            try
            {
                base.Add(factory, vdcOption);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }
        public void Remove(int option_id)
        {
            IDeleteFactory<int> factory = new VdcOptionDeleteFactory();
            try
            {
                base.Remove(factory, option_id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }
        /// <summary>
        /// Save hands the whole entity to VdcOptionUpdateFactory, and errors are translated the
        /// same way as in Add and Remove.
        /// </summary>
        public void Save(VdcOption vdcOption)
        {
            VdcOptionUpdateFactory factory = new VdcOptionUpdateFactory();
            try
            {
                base.Save(factory, vdcOption);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }

        /// <summary>
        /// Only Errors[0] is read. For Number 50000 with State 1, its message is split on ':', so
        /// "option_name:must be unique" gives "option_name", passed through the factory's mapper,
        /// and "must be unique" as the text. A message "a:b:c" keeps only "a" and "b". State 2
        /// means a concurrency violation. If the mapper rejects the name, its ArgumentException
        /// propagates instead.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        string[] tokens = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(tokens[0]), tokens[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
