/*
 * Maps user rows to DbUser objects and builds the stored procedure commands that insert, update
 * and delete users. Construct reads one reader row into a new DbUser. ConstructInsertCommand and
 * ConstructUpdateCommand each create a procedure command and pass it to ConstructChangeCommand, so
 * dbo.InsertUser and dbo.UpdateUser get the same parameter names. ConstructDeleteCommand needs
 * only user_id. MapDbParameterToBusinessEntityProperty turns a parameter name reported by the
 * database back into a property name, the way HandleSqlException in the repository code uses the
 * text before ':' in an error message. The subclasses below add no members.
 */
namespace VdcDAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using VdcDAL.DbBroker.Generic;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// Factory base for Users
    /// </summary>
    internal class DbUserBaseFactory : IDomainObjectFactory<DbUser>, IInsertFactory<DbUser>,
        IUpdateFactory<DbUser>, IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        #region IDomainObjectFactory Members

        /// <summary>
        /// Reads only the reader's current row, so the caller must already have called Read. Every
        /// column follows the same steps: look up its ordinal by name, then copy the value only
        /// when it is not DBNull. A NULL column therefore leaves that DbUser field at its default
        /// value.
        /// </summary>
        public DbUser Construct(IDataReader reader)
        {
            DbUser user = new DbUser();

            // GetOrdinal fails when a column is absent, so every query whose rows pass through
            // here must return all fourteen columns read below, including any that are NULL.
            int department = reader.GetOrdinal("department");
            if (!reader.IsDBNull(department))
            {
                user.department = reader.GetString(department);
            }
            int desktop_device = reader.GetOrdinal("desktop_device");
            if (!reader.IsDBNull(desktop_device))
            {
                user.desktop_device = reader.GetString(desktop_device);
            }
            int domain = reader.GetOrdinal("domain");
            if (!reader.IsDBNull(domain))
            {
                user.domain = reader.GetString(domain);
            }
            int email = reader.GetOrdinal("email");
            if (!reader.IsDBNull(email))
            {
                user.email = reader.GetString(email);
            }
            int groups = reader.GetOrdinal("groups");
            if (!reader.IsDBNull(groups))
            {
                user.groups = reader.GetString(groups);
            }
            int name = reader.GetOrdinal("name");
            if (!reader.IsDBNull(name))
            {
                user.name = reader.GetString(name);
            }
            int note = reader.GetOrdinal("note");
            if (!reader.IsDBNull(note))
            {
                user.note = reader.GetString(note);
            }
            int role = reader.GetOrdinal("role");
            if (!reader.IsDBNull(role))
            {
                user.role = reader.GetString(role);
            }
            int status = reader.GetOrdinal("status");
            // status and session_count are read with GetInt32, so these columns must hold 32-bit
            // integers for the typed getter to succeed.
            if (!reader.IsDBNull(status))
            {
                user.status = reader.GetInt32(status);
            }
            int surname = reader.GetOrdinal("surname");
            if (!reader.IsDBNull(surname))
            {
                user.surname = reader.GetString(surname);
            }
            int user_icon_path = reader.GetOrdinal("user_icon_path");
            if (!reader.IsDBNull(user_icon_path))
            {
                user.user_icon_path = reader.GetString(user_icon_path);
            }
            // user_id is read as a Guid. If it is NULL, the DbUser keeps whatever default its
            // user_id field has.
            int user_id = reader.GetOrdinal("user_id");
            if (!reader.IsDBNull(user_id))
            {
                user.user_id = reader.GetGuid(user_id);
            }
            int session_count = reader.GetOrdinal("session_count");
            if (!reader.IsDBNull(session_count))
            {
                user.session_count = reader.GetInt32(session_count);
            }
            int username = reader.GetOrdinal("username");
            if (!reader.IsDBNull(username))
            {
                user.username = reader.GetString(username);
            }

            return user;
        }

        #endregion

        /// <summary>
        /// Adds the parameters to the command it is given and returns that same command. A null
        /// string property is skipped, so the procedure receives no argument for it, while an empty
        /// string is still sent. status, user_id and session_count have no null check and are
        /// always added.
        /// </summary>
        public DbCommand ConstructChangeCommand(Database db, DbCommand command, DbUser dbUser)
        {
            if (dbUser.department != null)
            db.AddInParameter(command, "department", DbType.String, dbUser.department);
            if (dbUser.desktop_device != null)
            db.AddInParameter(command, "desktop_device", DbType.String, dbUser.desktop_device);
            if (dbUser.domain != null)
            db.AddInParameter(command, "domain", DbType.String, dbUser.domain);
            if (dbUser.email != null)
            db.AddInParameter(command, "email", DbType.String, dbUser.email);
            if (dbUser.groups != null)
            db.AddInParameter(command, "groups", DbType.String, dbUser.groups);
            if (dbUser.name != null)
            db.AddInParameter(command, "name", DbType.String, dbUser.name);
            if (dbUser.note != null)
            db.AddInParameter(command, "note", DbType.String, dbUser.note);
            if (dbUser.role != null)
            db.AddInParameter(command, "role", DbType.String, dbUser.role);
            // Added with no condition, so a DbUser whose status was never assigned sends the
            // field's default.
            db.AddInParameter(command, "status", DbType.Int32, dbUser.status);
            if (dbUser.surname != null)
            db.AddInParameter(command, "surname", DbType.String, dbUser.surname);
            if (dbUser.user_icon_path != null)
            db.AddInParameter(command, "user_icon_path", DbType.String, dbUser.user_icon_path);
            // user_id is always sent, so the caller must set it before an insert, because SetNewID
            // reads nothing back.
            db.AddInParameter(command, "user_id", DbType.Guid, dbUser.user_id);
            db.AddInParameter(command, "session_count", DbType.Int32, dbUser.session_count);
            if (dbUser.username != null)
            db.AddInParameter(command, "username", DbType.String, dbUser.username);
            return command;
        }

        /// <summary>
        /// Update and insert differ only in the procedure name. Any parameter added or removed in
        /// ConstructChangeCommand reaches both procedures.
        /// </summary>
        public DbCommand ConstructUpdateCommand(Database db, DbUser dbUser)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.UpdateUser");
            return ConstructChangeCommand(db, command, dbUser);
        }

        public DbCommand ConstructInsertCommand(Database db, DbUser dbUser)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.InsertUser");
            return ConstructChangeCommand(db, command, dbUser);
        }

        /// <summary>
        /// Leaves dbUser and command untouched. No output parameter was added, so there is no
        /// generated id to copy back.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, DbUser dbUser)
        {

        }

        /// <summary>
        /// Deletion needs only the key, which dbo.DeleteUser receives as its single parameter,
        /// user_id.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Guid user_id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.DeleteUser");
            db.AddInParameter(command, "user_id", DbType.Guid, user_id);
            return command;
        }
      
        /// <summary>
        /// Returns the DbUser property name for a database parameter name, so a validation error
        /// can point at the right property. Most names map to themselves.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "department":
                    return "department";
                case "desktop_device":
                    return "desktop_device";
                case "domain":
                    return "domain";
                case "email":
                    return "email";
                case "groups":
                    return "groups";
                case "name":
                    return "name";
                case "note":
                    return "note";
                case "role":
                    return "role";
                case "status":
                    return "status";
                case "surname":
                    return "surname";
                case "user_icon_path":
                    return "user_icon_path";
                case "user_id":
                    return "user_id";
                case "session_count":
                    return "session_count";
                case "username":
                    return "username";
                // From here on, the names are not among the parameters that ConstructChangeCommand
                // adds. "from" and "to" are the only renamed entries: they become TimeLeasedFrom
                // and TimeLeasedTo.
                case "vm_pool_id":
                    return "vm_pool_id";
                case "vm_pool_name":
                    return "vm_pool_name";
                // Permittees
                case "from":
                    return "TimeLeasedFrom";
                case "to":
                    return "TimeLeasedTo";

                // Any other name, null included, reaches this branch and throws ArgumentException
                // with dbParameter as the parameter name. A caller that is mapping an error
                // message then gets this exception instead of a validation error.
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
                        dbParameter);
            }
        }
    }

    /// <summary>
    /// Factory for retrieving all users
    /// </summary>
    internal class GetAllFromUsersFactory : DbUserBaseFactory
    {
        // do nothing
    }

    /// <summary>
    /// Factory for retrieving user by id
    /// </summary>
    internal class GetUserByUserIdFactory : DbUserBaseFactory
    {
        // do nothing
    }

    /// <summary>
    /// Factory for retrieving users who logged into VM with given guid
    /// </summary>
    internal class GetUsersByVmGuidFactory : DbUserBaseFactory
    {
        // do nothing
    }

    /// <summary>
    /// Factory for inserting user
    /// </summary>
    internal class DbUserInsertFactory : DbUserBaseFactory
    {
        // do nothing
    }

    /// <summary>
    /// Factory for updating user
    /// </summary>
    internal class DbUserUpdateFactory : DbUserBaseFactory
    {
        // do nothing
    }

    /// <summary>
    /// Factory for deleting user
    /// </summary>
    internal class DbUserDeleteFactory : DbUserBaseFactory
    {
        // do nothing
    }
}
