using System;
using System.Collections.Generic;
using VdcDAL;
using VdcDAL.AdBroker;
using VdcDAL.DbBroker;
using System.Xml.Serialization;
using System.Security.Cryptography;
using VdcUtils;
using System.Timers;
using System.Threading;
namespace VdcBLL
{
    //
    // This class is used to cache AD users into TELVATIX DB 'users' table in a scheduled manner.
    // The refresh rate is taken from a config value
    // The refresh method gets all the users from the relevant table, then compare it with the
    // ones found in the AD (they should).
    // In cases when the user is found in the DB but not in the AD the users status set to 'Inactive' (0)
    //
    // We cannot delete the user becuase he might have created/named objects in the system (storage domains for example).
    // We cannot delete of change the ID because the users roles are per user ID.
    //
    // This is hidden Singelton class that manages the cache timer (created and initialized in static constructor).
    // Only specific scenarios should call the internal public refreshAllUserData() method.

    // timer will be start the first time DbUserManager Instance is called


    /// <summary>
    /// The DBUser timer and its events are in this Hidden Singleton class
    /// Each instance will operate a single timer that will periodically update the user status and 
    /// if the user status changes related entities will be changed accordingly
    /// </summary>
    internal sealed class DbUserCacheManager : IDisposable
    {
        private readonly double mRefreshRate;
        private readonly System.Timers.Timer mTimer;
        private Boolean mDisposed = false;
        private bool mFirstTime = true;

        private static readonly DbUserCacheManager _instance = new DbUserCacheManager();
        /// <summary>
        /// Returns the DBUserCacheManager static instance. 
        /// </summary>
        public static DbUserCacheManager Instance
        {
            get { return _instance; }
        }

        private DbUserCacheManager()
        {
            // This runs once, when the static instance is first built, so all stored sessions are
            // cleared the first time the class is touched.
            DbFacade.Instance.RemoveAllUserSessions();

            // The config value is in seconds and the timer needs milliseconds, so a setting of 600
            // gives 600000.
            mRefreshRate = Config.GetValue<int>(ConfigValues.UserRefreshRate) * 1000;
            // The first run comes one hour after the singleton is created, whatever the configured
            // rate is; the finally block in refreshAllUserData switches to the configured rate
            // afterwards.
            mTimer = new System.Timers.Timer(60 * 60 * 1000);
            mTimer.Elapsed += OnTimer;
            mTimer.Enabled = true;


        }
        /// <summary>
        /// The static instance lives as long as the application domain, so this finalizer runs only
        /// at shutdown.
        /// </summary>
        ~DbUserCacheManager()
        {
            Dispose();
        }
        
        /// <summary>
        ///  This functions updates the DbUser status field if needed
        /// </summary>
        /// <param name="dbUser"></param>
        /// <param name="adUser"></param>
        private void updateDBUserFromADUser(DbUser dbUser, AdUser adUser)
        {
            // Set to true all details that were updated and should be saved to DB
            Boolean userUpdated = false;
            // A null result, an empty id or a different id all count as "not found in AD".
            if (
                adUser == null
                || adUser.UserId.Equals(Guid.Empty)
                || (adUser.UserId != dbUser.user_id)
                )
            {
                // We did not find the user in AD and has status Active, we need to deactivate it.
                if (dbUser.status != UserStatus.Inactive)
                {
                    QLogger.Instance.WarnFormat("User {0} not found in active directory, its status switched to InActive",dbUser.name);
                    dbUser.status = UserStatus.Inactive;
                    userUpdated = true;
                }
            }
            else // user was found in AD and is now found is DB.
            {
                // if the user is now found, we sitch it to active
                if (dbUser.status == UserStatus.Inactive)
                {
                    QLogger.Instance.WarnFormat("Inactive User {0} found in active directory, its status switched to Active",dbUser.name);
                    dbUser.status = UserStatus.Active;
                    userUpdated = true;
                }
                //checks for name update
                if (dbUser.name!=adUser.Name)
                {
                        dbUser.name=adUser.Name;
                        userUpdated = true;
                }
                //checks for surname update
                if (dbUser.surname != adUser.SurName)
                {
                        dbUser.surname = adUser.SurName;
                        userUpdated = true;
                } //checks for domain update
                if(dbUser.domain!=adUser.DomainControler)
                {
                        dbUser.domain = adUser.DomainControler;
                        userUpdated = true;
                } //checks for username update
                if (dbUser.username!=adUser.UserName)
                {
                        dbUser.username = adUser.UserName;
                        userUpdated = true;
                } //checks for the user group update
                if(dbUser.groups!=adUser.Group)
                {
                        dbUser.groups = adUser.Group;
                        userUpdated = true;
                } //checks for the user department update
                if (dbUser.department!=adUser.Department)
                {
                        dbUser.department = adUser.Department;
                        userUpdated = true;
                } //checks for the user role update
                if (dbUser.role!=adUser.Title)
                {
                        dbUser.role = adUser.Title;
                        userUpdated = true;
                  } //checks for the user email update
                if (dbUser.email != adUser.Email)
                {
                    dbUser.email =  adUser.Email;
                    userUpdated = true;
                 }

            }

            // the user was updated, save it.
            if (userUpdated)
            {
                DbFacade.Instance.SaveDbUser(dbUser);
            }
        }//updateDBUserFromADUser


        /// <summary>
        ///  This function refreshes the DB users from the users table.
        /// </summary>
        public void refreshAllUserData()
        {
            try
            {
                QLogger.Instance.Debug("DbUserCacheManager::refreshAllUserData() - entered");

                // Get the users in the DB users table
                List<DbUser> dbUsers = DbFacade.Instance.GetAllFromUsers();
                // Create a new dictionary:
                // <domain, <userId,user>>
                // key   = domain
                // value = a dictionary holding users in users table
                //              key = users ID
                //              value = users data from DB
                Dictionary<String, Dictionary<Guid, DbUser>> domainToUserDictionary = new Dictionary<String, Dictionary<Guid, DbUser>>();
                foreach (DbUser dbUser in dbUsers)
                {
                    Dictionary<Guid, DbUser> userToDetailsDic;
                    // A null domain makes ContainsKey throw, and the catch below then ends the
                    // whole refresh.
                    if (!domainToUserDictionary.ContainsKey(dbUser.domain))
                    {
                        userToDetailsDic = new Dictionary<Guid, DbUser>();
                        domainToUserDictionary.Add(dbUser.domain, userToDetailsDic);
                    }
                    else
                    {
                        userToDetailsDic = domainToUserDictionary[dbUser.domain];
                    }
                    // Add throws on a duplicate user_id within one domain, which aborts the
                    // refresh for every user.
                    userToDetailsDic.Add(dbUser.user_id, dbUser);
                }

                // With an empty users table, no directory query is made.
                if (domainToUserDictionary.Count != 0)
                {
                    // Get data from the domain according to the users we have.
                    foreach (String domain in domainToUserDictionary.Keys)
                    {
                        // user list may be negative/lacking users:
                        // (test if user_id of the return value from ad is the same as requested)

                        //return List<ADUsers> from the domain.
                        List<AdUser> retrievedAdUsers = (List<AdUser>) ADFactory.Instance.RunAdAction(AdActionType.GetAdUserByUserIdList,
                            new AdSearchByIdListParameters(String.Empty, domain, new List<Guid>(domainToUserDictionary[domain].Keys))).ReturnValue;

                        // The indexer throws if AD returns an id that was not requested, or
                        // returns the same id twice because the first copy is already removed.
                        // This stops the remaining domains.
                        foreach (AdUser adUser in retrievedAdUsers)
                        {
                            // check if DB user has the same name/ Username
                            updateDBUserFromADUser(domainToUserDictionary[domain][adUser.UserId], adUser);
                            // Remove users that has been retrieved - so deactivation (because not found in AD) will perform on unretrieved users.
                            domainToUserDictionary[domain].Remove(adUser.UserId);
                        }
                        // Only users AD did not return are left here. Users who are already
                        // Inactive are not saved again.
                        foreach (DbUser dbUser in domainToUserDictionary[domain].Values)
                        {
                            if (dbUser.status != UserStatus.Inactive)
                            {
                                
                                QLogger.Instance.WarnFormat("User {0} not found in active directory, its status switched to InActive",dbUser.name);
                                dbUser.status = UserStatus.Inactive;
                                DbFacade.Instance.SaveDbUser(dbUser);
                            }
                        }
                    }
                }
            }
            catch(Exception exception)
            {
                QLogger.Instance.Error("DbUserCacheManager::refreshAllUserData() - failed with exception", exception);
            }
            finally
            {
                if (mFirstTime)
                {
                    // This sits in finally, so the switch to the configured rate happens even if
                    // the first refresh threw. With a 3600 second setting, later runs come every
                    // 3600000 ms.
                    mTimer.Interval = mRefreshRate;
                    mFirstTime = false;
                }
            }
        }
        /// <summary>
        /// This method called by the timer for refresh all the users status, if the refresh rate is passed
        /// The refresh_rate is set in the agent_config 'user_refresh_rate_in_seconds'
        /// </summary>
        public void OnTimer(Object obj, ElapsedEventArgs arg)
        {
            // The timer is stopped while the work runs so Elapsed cannot start a second
            // overlapping pass on another thread-pool thread. Re-enabling it restarts the
            // countdown, so the next pass starts a full interval after this one ends.
            mTimer.Enabled = false;
            try
            {
                // Groups are refreshed before users on every tick.
                updateGroups();
                refreshAllUserData();
            }
            finally
            {
                mTimer.Enabled = true;
            }
        }

        private static void updateGroups()
        {
            List<ad_groups> groups = DbFacade.Instance.getAllAdGroups();
            foreach (ad_groups group in groups)
            {
                // A group with no domain takes the text after the first '@' as its domain. For
                // example, "ops@corp" gives "corp".
                if (group.domain == null && group.name.Contains("@"))
                {
                    group.domain = group.name.Split('@')[1];
                }
                ad_groups newGroup = (ad_groups)ADFactory.Instance.RunAdAction(AdActionType.GetAdGroupByGroupId,
                    new AdSearchByIdParameters(String.Empty, group.domain, group.id)).ReturnValue;
                // A Valid group that AD no longer returns, or reports as deleted, is marked
                // Deleted locally. It then skips the update below.
                if (group.status == AdRefStatus.Active)
                {
                    if (newGroup == null || newGroup.status == AdRefStatus.Inactive)
                    {
                        // need to mark the group as deleted
                        group.status = AdRefStatus.Inactive;
                        DbFacade.Instance.updateAdGroup(group);
                        continue;
                    }
                }

                // AD's copy is stored only when its name or status differs. A group already
                // Deleted locally and still missing from AD is left as it is.
                if (newGroup != null && (group.name != newGroup.name || group.status != newGroup.status))
                {
                    DbFacade.Instance.updateAdGroup(newGroup);
                }
            }
        }

        /// <summary>
        /// This disptor will terminate the timer and release its resources 
        /// It should be call in by a specific Dispose() method and the Diposete() of the object
        /// </summary>
        public void Dispose()
        {
            // The mDisposed flag makes repeated calls, including the call from the finalizer, do
            // nothing.
            if (!mDisposed)
            {
                if (mTimer != null)
                {
                    lock (mTimer)
                    {
                        mTimer.Dispose();
                    }
                }

                mDisposed = true;
            }
        }
    }
}
