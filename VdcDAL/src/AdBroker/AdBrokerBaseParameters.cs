/*
 * Input objects for the AD broker commands. The base carries the session id and domain, and each
 * subclass adds what one command needs, which that command reads by casting its Parameters. Only
 * subclasses built on AdUserPasswordBaseParameters set LoginName and Password at construction; the
 * others leave them unset.
 */
using System;
using System.Collections.Generic;

namespace VdcDAL.AdBroker
{
    /// <summary>
    ///  holds the base  command parameters
    /// </summary>
    public class AdBrokerBaseParameters
    {
        ///the user domain
        public string Domain { get; set; }

        /// the user session id
        public string SessionId { get; private set; }

        /// the login name
        public string LoginName { get; set; }

        /// the password
        public string Password { get; set; }

        /// <summary>
        ///  C'tor
        /// </summary>
        public AdBrokerBaseParameters(string sessionId, string domain)
        {
            Domain = domain;
            SessionId = sessionId;
        }
    }

    /// <summary>
    /// Sets the credentials at construction for commands that bind with a given account.
    /// </summary>
    public class AdUserPasswordBaseParameters : AdBrokerBaseParameters
    {
        public AdUserPasswordBaseParameters(string session, string domain, string loginName, string password)
            : base(session, domain)
        {
            LoginName = loginName;
            Password = password;
        }
    }

    public class AdSearchByQueryParameters : AdBrokerBaseParameters
    {
        /// <summary>
        /// A complete LDAP filter, such as the objectGUID OR filter built by the user list command.
        /// </summary>
        public string Query { get; private set; }
        public AdSearchByQueryParameters(string session, string domain, string query)
            : base(session, domain)
        {
            Query = query;
        }
    }

    public class AdSearchByIdParameters : AdBrokerBaseParameters
    {
        /// <summary>
        /// Matched against objectGUID; the same type serves both the user and the group lookups.
        /// </summary>
        public Guid Id { get; private set; }
        public AdSearchByIdParameters(string session, string domain, Guid id)
            : base(session, domain)
        {
            Id = id;
        }

    }

    public class AdSearchByUserNameParameters : AdBrokerBaseParameters
    {
        /// <summary>
        /// May include an '@' suffix; the lookup searches only the part before it.
        /// </summary>
        public string UserName { get; private set; }
        public AdSearchByUserNameParameters(string session, string domain, string userName)
            : base(session, domain)
        {
            UserName = userName;
        }

    }

    public class AdChangeUserPasswordParameters : AdBrokerBaseParameters
    {
        /// <summary>
        /// The account to change, its current password and the new one; the command passes the last
        /// two to ChangePassword in that order.
        /// </summary>
        public string DestinationUserName { get; private set; }
        public string DestinationUserPassword { get; private set; }
        public string DestinationUserNewPassword { get; private set; }
        public AdChangeUserPasswordParameters(string session, string domain, string destinationUserName, string destinationUserPassword, string destinationUserNewPassword)
            : base(session, domain)
        {
            DestinationUserName = destinationUserName;
            DestinationUserPassword = destinationUserPassword;
            DestinationUserNewPassword = destinationUserNewPassword;
        }
    }

    public class AdCreateComputerAccountParameters : AdUserPasswordBaseParameters
    {
        /// <summary>
        /// Path is the LDAP path of the container that receives the new computer object named by
        /// ComputerName.
        /// </summary>
        public string Path { get; private set; }
        public string ComputerName { get; private set; }

        public AdCreateComputerAccountParameters(string session, string domain, string username, string password, string path, string computerName) 
            : base(session, domain, username, password)
        {
            Path = path;
            ComputerName = computerName;
        }
    }
    
    public class AdSearchByIdListParameters : AdBrokerBaseParameters
    {
        /// <summary>
        /// GUIDs of the users to fetch together in one OR query.
        /// </summary>
        public List<Guid> UserIds { get; private set; }
        public AdSearchByIdListParameters(string session, string domain, List<Guid> userIds)
            : base(session, domain)
        {
            UserIds = userIds;
        }
    }    

    public class AdIsComputerWithSameNameExistsParameters : AdUserPasswordBaseParameters
    {
        /// <summary>
        /// The name looked up among computer objects; when the password is empty, the command swaps
        /// in default credentials.
        /// </summary>
        public string ComputerName { get; private set; }
        public AdIsComputerWithSameNameExistsParameters(string session, string domain, string username, string password, string computerName) 
            : base(session, domain, username, password)
        {
            ComputerName = computerName;
        }
    }
}
