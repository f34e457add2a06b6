/*
 * Repository for tags_vm_pool_map entries, keyed by an integer tag id and an integer VM pool id.
 * Each method builds the selection, insert, update or delete factory for its operation and packs
 * two-part keys into an identity object. It then calls the matching Repository base method. Any
 * SqlException is rethrown by HandleSqlException, using the factory to map database parameter
 * names to entity properties. The empty list or entity returned after each catch only satisfies
 * the compiler.
 */
namespace VdcDAL
{
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Xml.Serialization;

using VdcDAL.DbBroker.Generic;

    public class tags_vm_pool_mapRepository : Repository<tags_vm_pool_map>
    {
        private string databaseName = null;

        public tags_vm_pool_mapRepository(string databaseName) : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public List<tags_vm_pool_map> GetAllFromtags_vm_pool_map()
        {
            ISelectionFactory<NullableIdentity> factory = new GetAllFromtags_vm_pool_mapSelectionFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return base.Find(factory, new GetAllFromtags_vm_pool_mapFactory(), nullableIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<tags_vm_pool_map>(); 
        }
        /// <summary>
        /// tag_id and then vm_pool_id go into one identity, in the same order as the parameters.
        /// Both are int, so swapped arguments would compile and look up a different pair.
        /// </summary>
        public tags_vm_pool_map Gettags_vm_pool_mapBytag_idAndByvm_pool_id(int tag_id, int vm_pool_id)
        {
            ISelectionFactory<Gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity> factory = new Gettags_vm_pool_mapBytag_idAndByvm_pool_idSelectionFactory();
            try
            {
                Gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity = new Gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity(tag_id, vm_pool_id);
                return base.FindOne(factory, new Gettags_vm_pool_mapBytag_idAndByvm_pool_idFactory(), gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new tags_vm_pool_map(); 
        }
        /// <summary>
        /// Selects by the GUID ad_id alone; neither integer key is used.
        /// </summary>
        public List<tags_vm_pool_map> GetVmPoolTagsByAdElementId(Guid ad_id)
        {
            ISelectionFactory<Guid> factory = new GetVmPoolTagsByAdElementIdSelectionFactory();
            try
            {
                return base.Find(factory, new GetVmPoolTagsByAdElementIdFactory(), ad_id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<tags_vm_pool_map>(); 
        }
        /// <summary>
        /// Only vm_pool_id is passed to the selection; this method applies no tag filter of its
        /// own.
        /// </summary>
        public List<tags_vm_pool_map> GetVmPoolTagsByVmPoolIdAndDefaultTag(int vm_pool_id)
        {
            ISelectionFactory<int> factory = new GetVmPoolTagsByVmPoolIdAndDefaultTagSelectionFactory();
            try
            {
                return base.Find(factory, new GetVmPoolTagsByVmPoolIdAndDefaultTagFactory(), vm_pool_id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<tags_vm_pool_map>(); 
        }

        /// <summary>
        /// The parameter order is ad_id then vm_pool_id, and the identity constructor takes them in
        /// that order. A GUID and an int cannot be swapped without a compile error.
        /// </summary>
        public List<tags_vm_pool_map> GetVmPoolTagsByVmPoolIdAndAdElementId(Guid ad_id, int vm_pool_id)
        {
            ISelectionFactory<GetVmPoolTagsByVmPoolIdAndAdElementIdIdentity> factory = new GetVmPoolTagsByVmPoolIdAndAdElementIdSelectionFactory();
            try
            {
                GetVmPoolTagsByVmPoolIdAndAdElementIdIdentity gettags_vm_pool_mapByVmPoolIdIdentity = new GetVmPoolTagsByVmPoolIdAndAdElementIdIdentity(ad_id, vm_pool_id);
                return base.Find(factory, new GetVmPoolTagsByVmPoolIdAndAdElementIdFactory(), gettags_vm_pool_mapByVmPoolIdIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<tags_vm_pool_map>(); 
        }

        public void Add(tags_vm_pool_map tags_vm_pool_map)
        {
            tags_vm_pool_mapInsertFactory factory = new tags_vm_pool_mapInsertFactory();
            try
            {
                base.Add(factory, tags_vm_pool_map);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }
        /// <summary>
        /// Deletion needs both integer keys. Because both are int, passing them in the wrong order
        /// compiles and targets a different pair.
        /// </summary>
        public void Remove(int tag_id, int vm_pool_id)
        {
            IDeleteFactory<Deletetags_vm_pool_mapIdentity> factory = new tags_vm_pool_mapDeleteFactory();
            try
            {
                Deletetags_vm_pool_mapIdentity deletetags_vm_pool_mapIdentity = new Deletetags_vm_pool_mapIdentity(tag_id, vm_pool_id);
                base.Remove(factory, deletetags_vm_pool_mapIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }
        /// <summary>
        /// Save hands the whole entity to the update factory; no key is passed separately.
        /// </summary>
        public void Save(tags_vm_pool_map tags_vm_pool_map)
        {
            tags_vm_pool_mapUpdateFactory factory = new tags_vm_pool_mapUpdateFactory();
            try
            {
                base.Save(factory, tags_vm_pool_map);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }
        /// <summary>
        /// Number 50000 errors are split by State. With State 1, a message like "vm_pool_id:does
        /// not exist" gives "vm_pool_id", translated by the factory's mapper, and "does not exist"
        /// as the validation text. State 2 signals a concurrency violation, and all other errors
        /// are wrapped in RepositoryFailureException.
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
