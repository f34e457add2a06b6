/*
 * Reads and writes DiskImage records through the generic Repository base. Each public method
 * creates a fresh factory that builds the stored-procedure command, and read methods add a second
 * factory that turns rows into DiskImage objects. Both go to the base's FindOne, Find, Add, Remove
 * or Save. Any SqlException is sent to HandleSqlException, which throws on every path. It turns
 * the database error into a repository exception and uses the same factory to map database
 * parameter names to entity property names. Because factories are created per call, no command
 * state carries over from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;


namespace VdcDAL
{
    public class DiskImageRepository : Repository<DiskImage>
    {
        /// <summary>
        /// Holds the same name that the constructor also passes to the base class.
        /// </summary>
        private String databaseName;

        public DiskImageRepository(String databaseName) : base(databaseName) 
        {
            this.databaseName = databaseName;
        }

        public DiskImage GetImageByImageGuid(Guid image_guid)
        {
            // The factory is declared before the try so that the catch block can pass it to
            // HandleSqlException as the name mapper.
            ISelectionFactory<Guid> selectionFactory = new GetImageByImageGuidSelectionFactory();
            try
            {
                return base.FindOne(selectionFactory, new GetImageByImageGuidFactory(), image_guid);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            // The catch block cannot complete normally, because HandleSqlException throws on every
            // path. This return exists only because the compiler cannot see that.
            return new DiskImage();
        }

        public DiskImage GetSnapshotByGuid(Guid image_guid)
        {
            ISelectionFactory<Guid> selectionFactory = new GetSnapshotByGuidSelectionFactory();
            try
            {
                // Selects through the snapshot procedure but builds the result with the same
                // GetImageByImageGuidFactory used by GetImageByImageGuid. Both result sets
                // therefore must carry the columns that factory reads.
                return base.FindOne(selectionFactory, new GetImageByImageGuidFactory(), image_guid);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            return new DiskImage();
        }


        public List<DiskImage> GetAllFromImages()
        {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromImagesSelectionFactory();
            try
            {
                // The all-images query takes no key. An empty NullableIdentity fills the single
                // argument slot that the generic Find expects.
                NullableIdentity parameter = new NullableIdentity();
                return base.Find(selectionFactory, new GetAllFromImagesFactory(), parameter);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            return new List<DiskImage>();
        }

        public List<DiskImage> GetImagesByVmGuid(Guid vm_guid)
        {
            ISelectionFactory<Guid> selectionFactory = new GetImagesByVmGuidSelectionFactory();
            try
            {
                return base.Find(selectionFactory, new GetImagesByVmGuidFactory(), vm_guid);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            return new List<DiskImage>();
        }

        public List<DiskImage> GetImagesByParentGuid(Guid parent_guid)
        {
            ISelectionFactory<Guid> selectionFactory = new GetImagesByParentGuidSelectionFactory();
            try
            {
                // Rows are built with GetImagesByVmGuidFactory, which GetImagesByVmGuid also uses.
                // The parent lookup must therefore return the columns that factory reads.
                return base.Find(selectionFactory, new GetImagesByVmGuidFactory(), parent_guid);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            return new List<DiskImage>();
        }

        public List<DiskImage> GetSnapshotsByStorageDomainId(Guid storage_domain_id)
        {
            ISelectionFactory<Guid> selectionFactory = new GetSnapshotsByStorageDomainIdSelectionFactory();
            try
            {
                return base.Find(selectionFactory, new GetSnapshotsByStorageDomainIdFactory(), storage_domain_id);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            return new List<DiskImage>();
        }

        public List<DiskImage> GetSnapshotsByVmSnapshotId(Guid vm_snapshot_id)
        {
            ISelectionFactory<Guid> selectionFactory = new GetSnapshotsByVmSnapshotIdSelectionFactory();
            try
            {
                return base.Find(selectionFactory, new GetSnapshotsByVmSnapshotIdFactory(), vm_snapshot_id);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            return new List<DiskImage>();
        }

        public List<DiskImage> GetSnapshotsByImageGroupId(Guid image_group_id)
        {
            ISelectionFactory<Guid> selectionFactory = new GetSnapshotsByImageGroupIdSelectionFactory();
            try
            {
                return base.Find(selectionFactory, new GetSnapshotsByImageGroupIdFactory(), image_group_id);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            return new List<DiskImage>();
        }

        public void Add(DiskImage diskImage)
        {
            // Insert, delete and update errors go through the same translation, with their own
            // factory acting as the name mapper.
            DiskImageInsertFactory insertFactory = new DiskImageInsertFactory();
            try
            {
                base.Add(insertFactory, diskImage);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, insertFactory);
            }
        }

        public void Remove(Guid image_guid)
        {
            IDeleteFactory<Guid> deleteFactory = new DiskImageDeleteFactory();
            try
            {
                base.Remove(deleteFactory, image_guid);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, deleteFactory);
            }
        }

        public void Save(DiskImage diskImage)
        {
            DiskImageUpdateFactory updateFactory = new DiskImageUpdateFactory();
            try
            {
                base.Save(updateFactory, diskImage);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, updateFactory);
            }
        }


        /// <summary>
        /// Converts a SqlException into a repository exception and always throws, so callers never
        /// continue after calling it. The mapper turns the parameter name found in the error text
        /// into the matching entity property name.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // 50000 is the number SQL Server assigns to errors raised with message text instead of
            // a message id. Any other number goes straight to RepositoryFailureException.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    // State 1 is a validation error written as "parameter:message". For example,
                    // "image_guid:already exists" yields the property mapped from image_guid and
                    // the message "already exists". Only the first entry in ex.Errors is read. The
                    // text needs at least one colon, and if it has several, only the part between
                    // the first and second colon becomes the message.
                    case 1:
                        string[] errorProperties = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(errorProperties[0]), errorProperties[1], ex);
                    // State 2 reports a concurrency conflict and keeps the full SQL message text.
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            // Every other state under number 50000, and every other error number, ends up here.
            throw new RepositoryFailureException(ex);

        }
    }
}
