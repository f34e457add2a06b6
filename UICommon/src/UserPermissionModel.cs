/*
 * Holds one permission entry with a role choice, an Id and tags; Validate requires a role to be
 * chosen.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;

namespace UI.Common
{
    public class UserPermissionModel : Model
    {
        public ChooseFieldModel Role { get; set; }
        public Guid Id { get; set; }
        IList<TagModel> tags;
        public IList<TagModel> Tags
        {
            get { return tags; }
            set
            {
                if (tags != value)
                {
                    tags = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Tags"));
                }
            }
        }

        public UserPermissionModel()
        {
            Role = new ChooseFieldModel();
        }

        internal bool Validate()
        {
            // The flag is reset before the validator runs, so a failure from an earlier call does
            // not persist once a role is chosen.
            Role.IsValueValid = true;
            Role.Accept(new NotEmptyValidator());

            return Role.IsValueValid;
        }
    }
}
