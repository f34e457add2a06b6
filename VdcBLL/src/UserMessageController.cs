/*
 * Queues text messages for users and hands each one out once. A message can target a user id, the
 * current session's user, every user of a VM, or every user of every VM running on a host. The
 * fan-out methods first gather distinct user ids from the database outside the lock, then append
 * the message to each user's queue. GetUserMessage drains a user's queue, so a message is returned
 * at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VdcUtils;
using VdcCommon.Users;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// Process-wide singleton that queues text messages per user until they are read. The
    /// dictionary is locked where it is read and changed, so concurrent calls are synchronized.
    /// </summary>
    internal class UserMessageController
    {
        private static readonly UserMessageController _instance = new UserMessageController();
        //key: user, val: user messages
        private Dictionary<Guid, LinkedList<String>> mUsersMessages = new Dictionary<Guid, LinkedList<String>>();

        internal static UserMessageController Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Creates the user's queue on the first message and appends later ones with AddLast, so
        /// messages come back in arrival order.
        /// </summary>
        internal void AddUserMessage(Guid user, String userMessage)
        {
            lock (mUsersMessages)
            {
                LinkedList<string> messages;
                if (mUsersMessages.ContainsKey(user))
                {
                    messages = mUsersMessages[user];
                }
                else
                {
                    messages = new LinkedList<String>();
                    mUsersMessages.Add(user, messages);
                }
                messages.AddLast(userMessage);
            }
        }

        /// <summary>
        /// Users of several VMs on the host are collected into one deduplicated list, so a user
        /// with many VMs there gets the message once.
        /// </summary>
        internal void AddUserMessageByVds(int vdsId, String userMessage)
        {
            var usersMessages = new LinkedList<Guid>();
            var dynamic = DbFacade.Instance.GetvmsDynamic_running_on_vds(vdsId);
            foreach (var item in dynamic)
            {
                AddVmUsersToList(usersMessages, item.vm_guid);
            }
            AddUsersMessages(usersMessages, userMessage);
        }

        internal void AddUserMessageByVm(Guid vmId, String userMessage)
        {
            var usersMessages = new LinkedList<Guid>();
            AddVmUsersToList(usersMessages, vmId);
            AddUsersMessages(usersMessages, userMessage);
        }

        /// <summary>
        /// Works only on the caller's local list, so it needs no lock; Contains scans the list to
        /// skip ids already present.
        /// </summary>
        private static void AddVmUsersToList(LinkedList<Guid> input, Guid vmId)
        {
            var users = DbFacade.Instance.GetUsersByVmGuid(vmId);
            if (users != null)
            {
                foreach (var user in users)
                {
                    if (!input.Contains(user.user_id))
                    {
                        input.AddLast(user.user_id);
                    }
                }
            }
        }

        private void AddUsersMessages(IEnumerable<Guid> users, String message)
        {
            foreach (Guid user in users)
            {
                AddUserMessage(user, message);
            }
        }


        /// <summary>
        /// Targets the user stored under "VdcUser" in the session; when there is none, the message
        /// is dropped.
        /// </summary>
        internal void AddUserMessage(String userMessage)
        {
            VdcUser currentUser = SessionContainer.Instance.GetData("VdcUser") as VdcUser;
            if (currentUser != null)
            {
                AddUserMessage(currentUser.UserId, userMessage);
            }
        }

        /// <summary>
        /// Removes the user's queued messages and returns them, one per line, or an empty string
        /// when there are none.
        /// </summary>
        internal String GetUserMessage(Guid user)
        {
            lock (mUsersMessages)
            {
                if (mUsersMessages.ContainsKey(user))
                {
                    LinkedList<string> messages = mUsersMessages[user];
                    StringBuilder message = new StringBuilder();
                    foreach (string s in messages)
                    {
                        message.Append(s);
                        // Every message, the last included, is followed by a newline; e.g. queued
                        // "a" then "b" return "a", newline, "b", newline.
                        message.AppendLine();
                    }
                    mUsersMessages.Remove(user);
                    return message.ToString();
                }
            }

            return "";


        }
    }
}
