using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs the domain object of type <see cref="user_sessions"/>
    /// from an <see cref="IDataReader"/> object.
    /// </summary>
    internal class Getuser_sessionsByuser_idFactory : IDomainObjectFactory<user_sessions>
	{
        #region IDomainObjectCreator<user_sessions> Members

        /// <summary>
        /// Constructs a domain object of the type user_sessions
        /// from an <see cref="IDataReader"/> instance.
        /// </summary>
        /// <param name="reader">
        /// The <see cref="IDataReader"/> instance which serves as the data source to construct.
        /// </param>
        public user_sessions Construct(IDataReader reader)
        {
            //Initialize a user_sessions domain object:
            user_sessions user_sessionsObj = new user_sessions();
            //User Id
            int iUser_id = reader.GetOrdinal("user_id");
            // When the column is NULL, user_id keeps the value it was given by the constructor.
            // GetOrdinal throws if the column is missing from the result.
            if (!reader.IsDBNull(iUser_id))
                user_sessionsObj.user_id = reader.GetGuid(iUser_id);

            //Return the constructed domain object:
            return user_sessionsObj;
        }
        #endregion

	}
}
