/*
 * A snapshot form model: it holds a snapshot's id, description, date, disk and app details and a
 * status message, and it checks the description and disk selection before the snapshot is used.
 * The setters for Date, ParticipantDisks, Disks, Apps and Message raise a change notification only
 * when the stored value actually changes. Validate depends on the Description field that the
 * constructor creates, and it writes its outcome into Message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace UI.Common {
    public class SnapshotModel : Model {
        public Guid SnapshotId { get; set; }

        public FieldModel Description { get; set; }
        /// <summary>
        /// Returns null when no Description field is set; otherwise it casts the field's value to
        /// string.
        /// </summary>
        public string DescriptionValue {
            get {
                return Description != null ? (string)Description.Value : null;
            }
        }

        public bool IsPreviewed { get; set; }

        DateTime date;
        public DateTime Date {
            get { return date; }
            set {
                if (date != value) {
                    date = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Date"));
                }
            }
        }

        string participantDisks;
        public string ParticipantDisks {
            get { return participantDisks; }
            set {
                if (participantDisks != value) {
                    participantDisks = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ParticipantDisks"));
                }
            }
        }

        IList<EntityModel> disks;
        /// <summary>
        /// The check uses != on an interface type, so it compares references: assigning a different
        /// list with the same disks still raises the notification.
        /// </summary>
        public IList<EntityModel> Disks
        {
            get { return disks; }
            set
            {
                if (disks != value)
                {
                    disks = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Disks"));
                }
            }
        }

        string apps;
        public string Apps {
            get { return apps; }
            set {
                if (apps != value) {
                    apps = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Apps"));
                }
            }
        }

        string message;
        public string Message {
            get { return message; }
            set {
                if (message != value) {
                    message = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Message"));
                }
            }
        }
        
        public SnapshotModel() {
            // Created here because Validate dereferences Description without a null check.
            Description = new FieldModel();
        }

        public bool Validate() {
            // Validity is reset to true before the validator runs, so a failure from an earlier
            // call does not carry over; after Accept, the flag gives the description's result.
            Description.IsValueValid = true;
            Description.Accept(new NotEmptyValidator());
            var result = true;

            // Cleared first so that a message from an earlier failed run does not remain after a
            // successful one.
            Message = null;
            if (Disks != null) {
                // An empty Disks list also fails this check, because All returns true for no
                // elements; a null Disks list skips the check entirely.
                if (Disks.All(a => !Selector.GetIsSelected(a))) {
                    Message = "At least one disk must be marked.";
                    result = false;
                }
            }

            // The result is true only when the description is valid and the disk check passed.
            if (Description.IsValueValid) {
                return result;
            }
            else {
                return false;
            }
        }

    }
}
