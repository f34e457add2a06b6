/*
 * Holds one user-to-action entry: an integer action id, an optional tag id and a user Guid. A
 * parameterless constructor builds an empty object, and a three-argument constructor sets every
 * field.
 */
using System;

namespace VdcDAL
{
    public class user_action_map
    {
        private int actionIdField;

        /// <summary>
        /// Nullable, so an entry may carry no tag; the other two fields always hold a value.
        /// </summary>
        private Nullable<int> tagIdField;

        private Guid userIdField;

        public user_action_map()
        {
        }

        public user_action_map(int actionId, Nullable<int> tagId, Guid userId)
        {
            actionIdField = actionId;
            tagIdField = tagId;
            userIdField = userId;
        }

        public int actionId
        {
            get
            {
                return actionIdField;
            }
            set
            {
                actionIdField = value;
            }
        }

        public Nullable<int> tagId
        {
            get
            {
                return tagIdField;
            }
            set
            {
                tagIdField = value;
            }
        }

        public Guid userId
        {
            get
            {
                return userIdField;
            }
            set
            {
                userIdField = value;
            }
        }
    }
}
