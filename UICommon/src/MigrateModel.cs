/*
 * Holds the state of a migration choice: a host chooser, whether the VMs share a cluster, and two
 * flags that raise change notifications. Turning automatic selection on locks the host chooser,
 * and turning it off unlocks it.
 */
using System.ComponentModel;
using VdcDAL;

namespace UI.Common
{
    public class MigrateModel : Model
    {
        private bool isAutoSelect;
        private bool isHostSelAvailable;

        public ChooseFieldModel Hosts { get; private set; }

        public bool VmsOnSameCluster { get; set; }

        public bool IsAutoSelect
        {
            get { return isAutoSelect; }
            set
            {
                // Unchanged values skip both the chooser update and the notification.
                if (isAutoSelect != value)
                {
                    isAutoSelect = value;
                    Hosts.IsChangeAllowed = !isAutoSelect;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsAutoSelect"));
                }
            }
        }

        public bool IsHostSelAvailable
        {
            get { return isHostSelAvailable; }
            set
            {
                if (isHostSelAvailable != value)
                {
                    isHostSelAvailable = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsHostSelAvailable"));
                }
            }
        }

        public MigrateModel()
        {
            // Created here because the IsAutoSelect setter dereferences Hosts.
            Hosts = new ChooseFieldModel();
        }
    }
}
