/*
 * Reads, adds and deletes vds_tools_version_map rows through the generic Repository base, using
 * the same factory-per-operation pattern and SqlException translation as ad_groupsRepository. A
 * row is identified by three values together: storage domain id, tools version and cluster
 * version. Lookups and deletes by that full key first pack the three values into a temporary
 * vds_tools_version_map built with the three-argument constructor, and hand that object to the
 * base as the key. A lookup by storage domain id alone returns a list, and no update method is
 * exposed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Define the behavior of a repository
    /// </summary>
    public  class vds_tools_version_mapRepository : Repository<vds_tools_version_map>
    {
        private string databaseName;

        /// <summary>
        /// Instantiates a new instance of the 'vds_tools_version_mapRepository'
        /// </summary>
        public vds_tools_version_mapRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

           /// <summary>
        /// Gets a collection of vds_tools_version_map by GetAllFromvds_tools_version_map
        /// </summary>
         public  List<vds_tools_version_map> GetAllFromvds_tools_version_map()
         {
            // Created outside the try block so the catch can pass it to HandleSqlException for
            // parameter-name mapping.
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromvds_tools_version_mapSelectionFactory();
            try
            {
             // Find requires a key of the factory's type even for a query over all rows; an empty
             // NullableIdentity fills it.
             NullableIdentity nullableIdentity = new NullableIdentity();
             return this.Find(selectionFactory, new GetAllFromvds_tools_version_mapFactory(),nullableIdentity);
            }
            catch (SqlException sqlException)
            {
                this.HandleSqlException(sqlException, selectionFactory);
             }
        
            // HandleSqlException throws on every path, so this return is never reached; C# still
            // needs a value on every path out of a non-void method.
            return new List<vds_tools_version_map>(); 
        }
  
           /// <summary>
        /// Gets vds_tools_version_map by Getvds_tools_version_mapBystorage_domain_idAndBytools_versionAndBycluster_version
        /// </summary>
    	/// <param name="storage_domain_id">Storage_domain_id of vds_tools_version_map</param>
    	/// <param name="tools_version">Tools_version of vds_tools_version_map</param>
    	/// <param name="cluster_version">Cluster_version of vds_tools_version_map</param>
         public  vds_tools_version_map Getvds_tools_version_mapBystorage_domain_idAndBytools_versionAndBycluster_version(Guid storage_domain_id, int tools_version, Version cluster_version)
         {
            // The selection factory is typed on the entity itself, which is how it receives all
            // three key parts in a single argument.
            ISelectionFactory<vds_tools_version_map> selectionFactory = new Getvds_tools_version_mapBystorage_domain_idAndBytools_versionAndBycluster_versionSelectionFactory();
            try
            {
             // This instance serves only to carry the three key values to the factory; it is
             // neither stored nor returned.
             vds_tools_version_map localvds_tools_version_map = new vds_tools_version_map(storage_domain_id,tools_version,cluster_version);
             return this.FindOne(selectionFactory, new Getvds_tools_version_mapBystorage_domain_idAndBytools_versionAndBycluster_versionFactory(),localvds_tools_version_map);
            }
            catch (SqlException sqlException)
            {
                this.HandleSqlException(sqlException, selectionFactory);
             }
        
            // Reached only if no exception propagated, which cannot happen because
            // HandleSqlException always throws.
            return new vds_tools_version_map(); 
        }
  
           /// <summary>
        /// Gets a collection of vds_tools_version_map by Getvds_tools_version_mapBystorage_domain_id
        /// </summary>
    	/// <param name="storageDomainId">StorageDomainId of vds_tools_version_map</param>
         public  List<vds_tools_version_map> Getvds_tools_version_mapBystorage_domain_id(Guid storageDomainId)
         {
            ISelectionFactory<Guid> selectionFactory = new Getvds_tools_version_mapBystorage_domain_idSelectionFactory();
            try
            {
             // Unlike the three-part lookup, this matches on storage domain id alone, so it can
             // return several rows.
             return this.Find(selectionFactory, new Getvds_tools_version_mapBystorage_domain_idFactory(),storageDomainId);
            }
            catch (SqlException sqlException)
            {
                this.HandleSqlException(sqlException, selectionFactory);
             }
        
            return new List<vds_tools_version_map>(); 
        }
  

        /// <summary>
        /// Adds an instance of the type 'vds_tools_version_map'
        /// </summary>
    	/// <param name="vds_tools_version_map">vds_tools_version_map to insert</param>
        public void Add(vds_tools_version_map vds_tools_version_map)
        {
            vds_tools_version_mapInsertFactory insertFactory = new vds_tools_version_mapInsertFactory();
            try
            {
                this.Add(insertFactory, vds_tools_version_map);
            }
            catch (SqlException sqlException)
            {
                // Insert errors use the insert factory as the mapper, so a database validation
                // error names an entity property.
                this.HandleSqlException(sqlException, insertFactory);
            }
        }
        
        /// <summary>
        /// Removes vds_tools_version_map by its id.
        /// </summary>
        public void Remove(Guid storage_domain_id, int tools_version, Version cluster_version)
        {
            // The delete factory is also typed on the entity, so the composite key is wrapped the
            // same way as in the three-part lookup.
            IDeleteFactory<vds_tools_version_map> deleteFactory = new vds_tools_version_mapDeleteFactory();
            try
            {
                vds_tools_version_map localvds_tools_version_map = new vds_tools_version_map(storage_domain_id,tools_version,cluster_version);
                this.Remove(deleteFactory, localvds_tools_version_map);
            }
            catch (SqlException sqlException)
            {
                this.HandleSqlException(sqlException, deleteFactory);
            }
        }
        

        /// <summary>
        /// Maps errors from database script to appropriate exceptions
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // 50000 is the SQL Server number for an error raised with message text instead of a
            // message id; State distinguishes validation failures (1) from concurrency conflicts
            // (2).
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // The first error's message must read parameter:text; for example
                        // "tools_version:out of range" maps "tools_version" to a property name
                        // through the factory and uses "out of range" as the message.
                        string[] messageParams = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(messageParams[0]), messageParams[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);

                }
            }

            // Every other SqlException, and state values other than 1 or 2, becomes a
            // RepositoryFailureException that carries the original as its inner exception.
            throw new RepositoryFailureException(ex);
        }
    }
}
