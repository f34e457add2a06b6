/*
 * Base for user-related cmdlets, with lookups that wrap server queries and convert the results to
 * CLIUser or CLIRole. The search methods build a text search expression, turn an empty filter into
 * "*", and map each returned item by casting it to the concrete user type. The by-id lookups
 * return null on a miss or, when asked, report an error through the broker or the invalid-argument
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using VdcCommon.Interfaces;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcFrontend;

using static CalvaRix.Infrastructure.Factory;

namespace CalvaRix
{
    public abstract class PSUserCmdlet : PSCmdlet
    {
        /// <summary>
        /// Static, so it needs no cmdlet instance. It reports errors through the broker, whereas
        /// SearchRole uses the instance helper.
        /// </summary>
        internal static CLIUser GetUserById(Guid UserId, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetDbUserByUserId, new GetDbUserByUserIdParameters(UserId));
            if (ret != null && ret.ReturnValue != null)
            {
                return new CLIUser((DbUser)ret.ReturnValue);
            }
            else if (ThrowErrorOnFailure)
            {
                BasePSCmdletBroker.GetInstance().ThrowError(string.Format("User with id {0} not found.", UserId), ErrorCategory.ObjectNotFound);
            }
            // Reached on a miss when no error is requested, or when the error call returns
            // normally.
            return null;
        }

        internal CLIRole SearchRole(Guid RoleId, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetRoleById, new MultilevelAdministrationByRoleIdParameters(RoleId));
            if (retVal != null && retVal.ReturnValue != null)
            {
                return new CLIRole((roles)retVal.ReturnValue);
            }
            else if (ThrowErrorOnFailure)
            {
                ThrowErrorInvalidArgument(string.Format("Cannot find role with id {0}", RoleId), null);
            }
            return null;
        }
        /// <summary>
        /// Searches AD user from a given domain by the user's id.
        /// </summary>
        /// <returns>
        /// A user that matched the given id from the specified domain
        /// </returns>
        internal CLIUser SearchAdUserById(string Domain, string UserId, bool ThrowErrorOnFailure)
        {
            // Lists every user in the domain by passing a null expression, which becomes "*", and
            // then filters locally by id. A failed search becomes an empty list, so a miss yields
            // null rather than an exception.
            CLIUser user = (SearchAdUser(Domain, null) ?? new List<CLIUser>()).Where(b => b != null && b.UserId == UserId).FirstOrDefault();
            if (ThrowErrorOnFailure && user == null)
            {
                ThrowErrorInvalidArgument(string.Format("Cannot find user with id {0}", UserId), null);
            }
            return user;
        }
        /// <summary>
        /// Searches for a database (internal) user using given search expression
        /// </summary>
        /// <returns>
        /// A user (database user) that matches the given search	expression
        /// </returns>
        internal List<CLIUser> SearchDbUser(string searchExpression)
        {
            List<CLIUser> CLIUsersList = new List<CLIUser>();
            // An empty filter becomes "Users: *", which lists every database user; a filter "abc"
            // becomes "Users: abc".
            string UserSearchExpression = "Users: " + ((string.IsNullOrEmpty(searchExpression)) ? "*" : searchExpression);
            VdcQueryReturnValue ret = Query(VdcQueryType.Search, new SearchParameters(UserSearchExpression, SearchType.DBUser));

            // Returns null on failure, unlike SearchUsersByVmPool, which returns an empty list.
            // Each item is cast to DbUser, so an item of another type throws InvalidCastException.
            if (ret != null && ret.Succeeded)
            {
                List<IVdcQueryable> dal = (List<IVdcQueryable>)ret.ReturnValue;
                dal.ForEach(a => CLIUsersList.Add(new CLIUser((DbUser)a)));
                return CLIUsersList;
            }

            return null;
        }
        internal List<CLIUser> SearchUsersByVmPool(string VmPoolName)
        {
            List<CLIUser> UsersList = new List<CLIUser>();
            // The pool name is inserted without quotes, so pool "p1" gives "users: pool=p1".
            string UserSearchExpression = string.Format("users: pool={0}",VmPoolName);
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(UserSearchExpression, SearchType.DBUser));
            if (ret != null && ret.Succeeded && ret.ReturnValue != null)
            {
                List<IVdcQueryable> dal= (List<IVdcQueryable>)ret.ReturnValue;
                DbUser currUser;
                foreach(IVdcQueryable idividualInterface in dal){
                    currUser = (DbUser)idividualInterface;
                    UsersList.Add(new CLIUser(currUser));
                }
            }
            return UsersList;
        }

        internal List<CLIUser> SearchAdUser(string Domain, string searchExpression)
        {
            List<CLIUser> CLIUsersList = new List<CLIUser>();
            // An empty domain falls back to the default domain. For example, domain "d" with no
            // filter gives "ADUSER@d: allnames=*".
            string UserSearchExpression = string.Format("ADUSER@{0}: allnames={1}",
                string.IsNullOrEmpty(Domain) ? GetDeafultDomain() : Domain,
                (string.IsNullOrEmpty(searchExpression) ? "*" : searchExpression));

            VdcQueryReturnValue ret = Query(VdcQueryType.Search, new SearchParameters(UserSearchExpression, SearchType.AdUser));

            if (ret != null && ret.Succeeded)
            {
                List<IVdcQueryable> dal = (List<IVdcQueryable>)ret.ReturnValue;
                // Items are cast to AdUser here, which matches SearchType.AdUser in the request.
                dal.ForEach(a => CLIUsersList.Add(new CLIUser((AdUser)a)));
                return CLIUsersList;
            }
            return null;
        }

    }
}
