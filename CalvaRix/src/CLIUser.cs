/*
 * Exposes a user or group as read-only properties over a single DbUser. Each constructor either
 * takes that record directly, builds it from an AdUser, or fills it from an ad_groups row with
 * domain, id, name and status only. GetRoles queries roles by the user's id and wraps them as
 * CLIRole objects.
 */
using VdcDAL;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcFrontend;
using System;

namespace CalvaRix
{
    public class CLIUser : CLIObject
    {
        /// <summary>
        /// Every constructor replaces the DbUser from this initializer, so dbUser always holds the
        /// record passed in or built there.
        /// </summary>
        internal VdcDAL.DbUser dbUser = new DbUser();

        internal CLIUser(VdcDAL.DbUser user)
        {
            dbUser = user;
        }
        internal CLIUser(VdcDAL.AdUser user)
        {
            dbUser = new DbUser(user);
        }
        internal CLIUser(VdcDAL.ad_groups user)
        {
            // The group's status enum is cast to int to fit DbUser.status; Status later turns it
            // back into an AdRefStatus name.
            dbUser = new DbUser() { domain = user.domain, user_id = user.id, name = user.name, status = (int)user.status };
        }

        public string UserId
        {
            get { return dbUser.user_id.ToString(); }
        }

        public string Department
        {
            get { return dbUser.department; }
        }

        public string Domain
        {
            get { return dbUser.domain; }
        }

        public string Email
        {
            get { return dbUser.email; }
        }

        public string[] Groups
        {
            get
            {
                // Splits the stored comma-separated string, so "a,b" gives ["a","b"]. With no
                // groups stored the result is null, not an empty array.
                if (dbUser.groups != null)
                {
                    return dbUser.groups.Split(',');
                }
                return null;
            }
        }

        public string Name
        {
            get { return dbUser.name; }
        }

        public string Status
        {
            get { return System.Enum.GetName(typeof(AdRefStatus), dbUser.status); }
        }
        public string LastName
        {
            get { return dbUser.surname; }
        }
        public string UserName
        {
            get { return dbUser.username; }
        }

        /// <summary>
        /// A record with a null or empty user name counts as a group.
        /// </summary>
        public bool IsGroup()
        {
            return string.IsNullOrEmpty(UserName);
        }

        public bool IsLoggedIn
        {
            get
            {
                return dbUser.IsLogedin;
            }
        }

        public List<CLIRole> GetRoles()
        {
            List<CLIRole> roles = new List<CLIRole>();
            VdcQueryReturnValue queryRetVal =
                    Frontend.RunQuery(VdcQueryType.GetRolesByAdElementId, new MultilevelAdministrationByAdElementIdParameters(dbUser.user_id));
            // A null result or a null value gives an empty list.
            if (queryRetVal != null && queryRetVal.ReturnValue != null)
            {
                List<VdcDAL.roles> list = (List<VdcDAL.roles>)queryRetVal.ReturnValue;
                foreach (VdcDAL.roles role in list)
                {
                    roles.Add(new CLIRole(role));
                }
            }
            return roles;
        }
    }
}
