/*
 * Exposes the link table's queries and changes through the base Repository. Each method creates
 * the factory that builds its command, passes it with the arguments to Find, FindOne, Add or
 * Remove, and routes any SqlException to HandleSqlException. The same factory serves as the name
 * mapper there, so a validation error raised by a stored procedure is reported under the entity
 * property name. HandleSqlException throws on every path, so callers see repository exceptions
 * rather than SqlException.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
namespace VdcDAL
{
    public class image_group_storage_domain_mapRepository : Repository<image_group_storage_domain_map>
    {
        private string databaseName;
        public image_group_storage_domain_mapRepository(string databaseName) : base(databaseName)
        {
            this.databaseName = databaseName;
        }
        public List<image_group_storage_domain_map> GetAllFromimage_group_storage_domain_map()
        {
            ISelectionFactory<NullableIdentity> selectFactory = new GetAllimage_group_storage_domain_mapSelectionFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return Find<NullableIdentity>(selectFactory, new GetAllFromimage_group_storage_domain_mapFactory(), nullableIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectFactory);
            }
            return new List<image_group_storage_domain_map>();
        }
        /// <summary>
        /// The whole entity is passed as the selection argument to FindOne, which yields one object
        /// instead of a list; the selection factory decides which of its fields go into the
        /// command.
        /// </summary>
        public image_group_storage_domain_map Getimage_group_storage_domain_mapByImageGroupAndStorageDomain(image_group_storage_domain_map image_group_storage_domain_map)
        {
            ISelectionFactory<image_group_storage_domain_map> selectFactory = new Getimage_group_storage_domain_mapByimage_group_idAndBystorage_domain_idSelectionFactory();
            try
            {
                return FindOne<image_group_storage_domain_map>(selectFactory, new Getimage_group_storage_domain_mapByimage_group_idAndBystorage_domain_idFactory(), image_group_storage_domain_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectFactory);
            }
            return new image_group_storage_domain_map();
        }
        /// <summary>
        /// The Guid goes straight to the selection factory, and Find returns a list with one object
        /// per row the procedure yields.
        /// </summary>
        public List<image_group_storage_domain_map> Getimage_group_storage_domain_mapByimage_group_id(System.Guid image_group_id)
        {
            ISelectionFactory<System.Guid> selectFactory = new Getimage_group_storage_domain_mapByimage_group_idSelectionFactory();
            try
            {
                return Find<System.Guid>(selectFactory, new Getimage_group_storage_domain_mapByimage_group_idFactory(), image_group_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectFactory);
            }
            return new List<image_group_storage_domain_map>();
        }
        public List<image_group_storage_domain_map> Getimage_group_storage_domain_mapBystorage_domain_id(System.Guid storage_domain_id)
        {
            ISelectionFactory<System.Guid> selectFactory = new Getimage_group_storage_domain_mapBystorage_domain_idSelectionFactory();
            try
            {
                return Find<System.Guid>(selectFactory, new Getimage_group_storage_domain_mapBystorage_domain_idFactory(), storage_domain_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectFactory);
            }
            return new List<image_group_storage_domain_map>();
        }
        public void Add(image_group_storage_domain_map image_group_storage_domain_map)
        {
            // The concrete insert factory type is kept so it can serve both as the command builder
            // for the base Add and as the mapper for HandleSqlException.
            image_group_storage_domain_mapInsertFactory insertFactory = new image_group_storage_domain_mapInsertFactory();
            try
            {
                // With two arguments, this call resolves to the base Repository's Add and not to
                // this one-argument method, so it does not recurse.
                Add(insertFactory, image_group_storage_domain_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, insertFactory);
            }
        }
        public void Remove(image_group_storage_domain_map image_group_storage_domain_map)
        {
            IDeleteFactory<image_group_storage_domain_map> deleteFactory = new image_group_storage_domain_mapDeleteFactory();
            try
            {
                Remove<image_group_storage_domain_map>(deleteFactory, image_group_storage_domain_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deleteFactory);
            }
        }
        /// <summary>
        /// 50000 is SQL Server's number for a RAISERROR that carries message text. For State 1 the
        /// message is split on every colon: "image_group_id:not found" gives the mapper
        /// "image_group_id" and keeps "not found" as the text, while "a:b:c" keeps only "b". State
        /// 2 means a concurrency conflict, and every other case becomes RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch(ex.State)
                {
                    case 1:
                        var args = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(args[0]),args[1], ex);
                    case 2:
                         throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
