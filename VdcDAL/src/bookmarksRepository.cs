/*
 * Gives callers typed select, add, remove and save calls for bookmarks over the generic Repository
 * base. Each method creates the factory that builds the stored-procedure command for its operation
 * and passes it to the matching base call. On a SqlException it hands the exception and that
 * factory to HandleSqlException. HandleSqlException always throws, turning a database error into a
 * validation, concurrency or general repository exception.
 */
namespace VdcDAL {
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    using VdcDAL.DbBroker.Generic;

    #region Repository Class

    /// <summary>
    /// A repository class for performing data access against the Bookmark table.
    /// </summary>
    public class bookmarksRepository : Repository<bookmarks> {

        private string databaseName;

        public bookmarksRepository(string databaseName)
            : base(databaseName) {

                this.databaseName = databaseName;
        }

        #region Select Methods

        /// <summary>
        /// Returns whatever FindOne gives. Database errors leave through HandleSqlException as
        /// repository exceptions rather than as SqlException.
        /// </summary>
        public bookmarks GetBookmarkBybookmark_id(int bookmark_id){
            ISelectionFactory<int> selectionFactory = new GetBookmarkBybookmark_idSelectionFactory();
            try {
                return this.FindOne(selectionFactory, new GetBookmarkBybookmark_idFactory(), bookmark_id);
            }
            catch (SqlException sqlException) {
                this.HandleSqlException(sqlException, selectionFactory);
            }

            return new bookmarks();
        }

        public bookmarks GetBookmarkBybookmark_name(string bookmark_name){
            ISelectionFactory<string> selectionFactory = new GetBookmarkBybookmark_nameSelectionFactory();
            try {
                return this.FindOne(selectionFactory, new GetBookmarkBybookmark_nameFactory(), bookmark_name);
            }
            catch (SqlException sqlException) {
                this.HandleSqlException(sqlException, selectionFactory);
            }

            return new bookmarks();
        }

        public List<bookmarks> GetAllFromBookmarks(){
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromBookmarksSelectionFactory();
            try {
                NullableIdentity nullableIdentity = new NullableIdentity();
                // The get-all selection takes no key, so an empty NullableIdentity is passed to
                // match Find's signature.
                return this.Find(selectionFactory, new GetAllFromBookmarksFactory(), nullableIdentity);
            }
            catch (SqlException sqlException) {
                this.HandleSqlException(sqlException, selectionFactory);
            }

            return new List<bookmarks>();
        }


        #endregion

        #region Insert Methods

        /// <summary>
        /// The insert factory also serves as the name mapper, so a validation error raised by the
        /// procedure can be tied to bookmark_name or bookmark_value.
        /// </summary>
        public void Add(bookmarks bookmarks) {
            bookmarksInsertFactory insertFactory = new bookmarksInsertFactory();
            try {
                this.Add(insertFactory, bookmarks);
            }
            catch (SqlException sqlException) {
                this.HandleSqlException(sqlException, insertFactory);
            }
        }
        #endregion

        #region Delete Methods

        public void Remove(int bookmark_id) {
            IDeleteFactory<int> deleteFactory = new bookmarksDeleteFactory();
            try {
                this.Remove(deleteFactory, bookmark_id);
            }
            catch (SqlException sqlException) {
                this.HandleSqlException(sqlException, deleteFactory);
            }
        }

        #endregion

        #region Update Methods

        public void Save(bookmarks bookmarks) {
            bookmarksUpdateFactory updateFactory = new bookmarksUpdateFactory();
            try {
                this.Save(updateFactory, bookmarks);
            }
            catch (SqlException sqlException) {
                this.HandleSqlException(sqlException, updateFactory);
            }
        }

        #endregion

        /// <summary>
        /// Every path throws, so no caller continues after this call. Error number 50000 is what
        /// SQL Server gives a RAISERROR with message text. For that number, state 1 means a
        /// validation error and state 2 a concurrency error; any other state or number becomes
        /// RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper) {
            if (ex.Number == 50000) {  //This is a custom exception

                // The error message is in the format "parameter:message"
                switch (ex.State) {  //errstate
                    case 1: {

                            // Only the first error in the collection is read. The message
                            // "bookmark_name:Name already exists" gives the property bookmark_name
                            // and the text "Name already exists". Any text after a second colon is
                            // dropped.
                            string[] errorMessage = ex.Errors[0].Message.Split(':');
                            // The mapper throws ArgumentException for a name it does not know, and
                            // that exception then leaves in place of the validation exception.
                            throw new RepositoryValidationException(
                                mapper.MapDbParameterToBusinessEntityProperty(errorMessage[0]), errorMessage[1], ex);
                        }
                    case 2: {
                            // The whole SQL message is passed on as the concurrency message,
                            // without the colon split used above.
                            throw new ConcurrencyViolationException(ex.Message, ex);
                        }
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }

    #endregion
}
