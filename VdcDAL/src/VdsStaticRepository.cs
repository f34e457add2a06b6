/*
 * Gives typed access to VdsStatic rows. Each public method creates the matching factory, calls a
 * Repository base helper (Find, FindOne, Add, Remove or Save) and passes any SqlException to
 * HandleSqlException. Every path in that handler ends in a throw. The fallback return after each
 * catch is therefore never reached, but the compiler needs it because it cannot see that the
 * handler never returns.
 */
using System;
using System.Collections.Generic;

namespace VdcDAL
{
    public class VdsStaticRepository : Repository<VdsStatic>
    {
        private String databaseName;

        /// <summary>
        /// The same name is given to the base Repository constructor and also kept in a field.
        /// </summary>
        public VdsStaticRepository(String databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public List<VdsStatic> GetAllFromVdsStatic()
        {
            // The factory is declared before the try block so that the catch can hand it to
            // HandleSqlException, where it translates error field names.
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromVdsStaticSelectionFactory();
            try {
                // Find requires an identity argument even for a query that selects everything, so
                // a new NullableIdentity is passed.
                NullableIdentity nIdentity = new NullableIdentity();
                return Find<NullableIdentity>(selectionFactory, new GetAllFromVdsStaticFactory(), nIdentity);
            } catch(System.Data.SqlClient.SqlException e) { HandleSqlException(e, selectionFactory); }
            return new List<VdsStatic>();
        }

        public VdsStatic GetVdsStaticByVdsId(int vds_id)
        {
            ISelectionFactory<int> selectionFactory = new GetVdsStaticByVdsIdSelectionFactory();
            try {
                // FindOne looks up a single row by its integer host id, using the same selection
                // factory for the query and for error mapping.
                return FindOne<int>(selectionFactory, new GetVdsStaticByVdsIdFactory(), vds_id);
            } catch(System.Data.SqlClient.SqlException e) { HandleSqlException(e, selectionFactory); }
            return new VdsStatic();
        }

        public List<VdsStatic> GetVdsStaticByHostName(string host_name)
        {
            ISelectionFactory<string> selectionFactory = new GetVdsStaticByHostNameSelectionFactory();
            try {
                // Uses Find rather than FindOne, so a host name may match several rows, and the
                // result is returned as a list.
                return Find<string>(selectionFactory, new GetVdsStaticByHostNameFactory(), host_name);
            } catch(System.Data.SqlClient.SqlException e) { HandleSqlException(e, selectionFactory); }
            return new List<VdsStatic>();
        }

        public List<VdsStatic> GetVdsStaticByIp(string ip)
        {
            ISelectionFactory<string> selectionFactory = new GetVdsStaticByIpSelectionFactory();
            try {
                return Find<string>(selectionFactory, new GetVdsStaticByIpFactory(), ip);
            } catch(System.Data.SqlClient.SqlException e) { HandleSqlException(e, selectionFactory); }
            return new List<VdsStatic>();
        }

        public List<VdsStatic> GetVdsStaticByVdsGroupId(int vds_group_id)
        {
            ISelectionFactory<int> selectionFactory = new GetVdsStaticByVdsGroupIdSelectionFactory();
            try {
                return Find<int>(selectionFactory, new GetVdsStaticByVdsGroupIdFactory(), vds_group_id);
            } catch(System.Data.SqlClient.SqlException e) { HandleSqlException(e, selectionFactory); }
            return new List<VdsStatic>();
        }

        public void Add(VdsStatic vdsStatic)
        {
            // The insert factory is also the mapper that HandleSqlException uses if the insert
            // fails with a validation error.
            VdsStaticInsertFactory saveFactory = new VdsStaticInsertFactory();
            try {
                Add(saveFactory, vdsStatic);
            } catch(System.Data.SqlClient.SqlException e) { HandleSqlException(e, saveFactory); }
        }

        public void Remove(int vds_id)
        {
            IDeleteFactory<int> deleteFactory = new VdsStaticDeleteFactory();
            try {
                Remove<int>(deleteFactory, vds_id);
            } catch(System.Data.SqlClient.SqlException e) { HandleSqlException(e, deleteFactory); }
        }

        public void Save(VdsStatic vdsStatic)
        {
            VdsStaticUpdateFactory updateFactory = new VdsStaticUpdateFactory();
            try {
                Save(updateFactory, vdsStatic);
            } catch(System.Data.SqlClient.SqlException e) { HandleSqlException(e, updateFactory); }
        }

        /// <summary>
        /// Always throws. For error number 50000 with state 1, it splits the first error's message
        /// on ':'. The first part goes through the mapper as a parameter name, and the second part
        /// becomes the validation text. For example, "name:too long" yields ["name", "too long"]. A
        /// message with no colon makes errorParams[1] throw IndexOutOfRangeException. A name the
        /// mapper does not know makes it throw ArgumentException. State 2 becomes a
        /// ConcurrencyViolationException. Every other number or state becomes a
        /// RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // translate SQL code 50000 to RepositoryValidationException
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        string[] errorParams = ex.Errors[0].Message.Split(':');
                        // Text after a second colon in the message is dropped, because only the
                        // first two split parts are used.
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(errorParams[0]), errorParams[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                    default:
                        break;
                }
            }
            throw new RepositoryFailureException(ex);
        }

        public VdsStatic GetVdsStaticByVdsName(string vds_name)
        {
            ISelectionFactory<string> selectionFactory = new GetVdsStaticByVdsNameSelectionFactory();
            try {
                // Looks up a single row by host name, as opposed to GetVdsStaticByHostName, which
                // returns a list.
                return FindOne<string>(selectionFactory, new GetVdsStaticByVdsNameFactory(), vds_name);
            } catch(System.Data.SqlClient.SqlException e) { HandleSqlException(e, selectionFactory); }
            return null;
        }
    }
}
