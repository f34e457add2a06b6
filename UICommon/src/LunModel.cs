/*
 * Holds five bindable values for one storage unit: ID, UUID, device size, path count and targets.
 * Each setter stores the new value and raises PropertyChanged through the base Model only when it
 * differs from the stored one, so bound views refresh on real changes and not on repeated
 * assignments.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Unity;

namespace UI.Common
{
    /// <summary>
    /// Lun model.
    /// </summary>
    public class LunModel : Model
    {
        #region Properties

        /// <summary>
        /// Gets or sets ID.
        /// </summary>
        public string ID
        {
            get
            {
                return id;
            }

            set
            {
                // String != compares by value, so assigning an equal string or null over null
                // raises no event.
                if (id != value)
                {
                    id = value;
                    // The event name must match the property name exactly, or bound views will not
                    // refresh.
                    OnPropertyChanged(new PropertyChangedEventArgs("ID"));
                }
            }
        }

        /// <summary>
        /// Gets or sets UUID.
        /// </summary>
        public string UUID
        {
            get
            {
                return uuid;
            }

            set
            {
                if (uuid != value)
                {
                    uuid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("UUID"));
                }
            }
        }

        /// <summary>
        /// Gets or sets device size.
        /// </summary>
        public int DeviceSize
        {
            get
            {
                return deviceSize;
            }

            set
            {
                // Setting the same number again is skipped, so no event is raised.
                if (deviceSize != value)
                {
                    deviceSize = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DeviceSize"));
                }
            }
        }

        /// <summary>
        /// Gets or sets paths number.
        /// </summary>
        public int Multipathing
        {
            get
            {
                return multipathing;
            }

            set
            {
                if (multipathing != value)
                {
                    multipathing = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Multipathing"));
                }
            }
        }

        /// <summary>
        /// Gets or sets targets.
        /// </summary>
        public IEnumerable<string> Targets
        {
            get
            {
                return targets;
            }

            set
            {
                // IEnumerable is compared by reference: a new collection with the same strings
                // still raises the event, but changing the contents of the stored collection
                // raises nothing.
                if (targets != value)
                {
                    targets = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Targets"));
                }
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// These fields start as null or 0, so getters return those until a setter runs.
        /// </summary>
        string id;
        string uuid;
        int deviceSize;
        int multipathing;
        IEnumerable<string> targets;
        #endregion
    }
}
