/*
 * Base list model for browsing the contents of a storage domain, with restore and remove commands
 * whose bodies subclasses supply. When the domain entity changes, or its shared status changes,
 * the model shows or hides an explanatory message about the domain's state. Entity and selection
 * changes re-evaluate both commands. Window holds an open dialog until Cancel closes it.
 */
using System.ComponentModel;

using Unity;

using VdcCommon.VdcAction;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public abstract class ManageBackupModel : ListModel
    {
        private Model window;
        private bool isRefreshing;

        public UICommand RestoreCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }

        public Model Window
        {
            get
            {
                return window;
            }
            set
            {
                if (window != value)
                {
                    window = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Window"));
                }
            }
        }

        /// <summary>
        /// Typed view over the base entity; an entity that is not a storage domain reads back as
        /// null.
        /// </summary>
        public new storage_domains Entity
        {
            get { return base.Entity as storage_domains; }
            set { base.Entity = value; }
        }


        public bool IsRefreshing {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsRefreshing"));
                }
            }
        }

        protected ManageBackupModel(IUnityContainer container)
            : base(container)
        {
            RestoreCommand = new UICommand(Restore);
            RemoveCommand = new UICommand(Remove);
        }
        /// <summary>
        /// Empty hooks bound to RemoveCommand and RestoreCommand, so the commands do nothing until
        /// a subclass overrides them.
        /// </summary>
        protected virtual void Remove()
        {
        }

        protected virtual void Restore()
        {
        }

        protected void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        /// <summary>
        /// Only the shared status property is handled here, and only the message is rechecked;
        /// command availability is updated on entity and selection changes.
        /// </summary>
        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);
            if (e.PropertyName == "storage_domain_shared_status")
            {
                CheckStorageStatus();
            }
        }

        /// <summary>
        /// Both the message check and the command update read the newly set Entity.
        /// </summary>
        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            CheckStorageStatus();
            UpdateActionAvailability();
        }

        /// <summary>
        /// With no entity, the message state is left as it was. Inactive and Locked share one
        /// message, Unattached has its own, and any other status clears the message.
        /// </summary>
        void CheckStorageStatus()
        {
            if (Entity != null)
            {
                if (Entity.storage_domain_shared_status == StorageDomainSharedStatus.InActive 
                    || Entity.storage_domain_shared_status == VdcDAL.StorageDomainSharedStatus.Locked)
                {
                    MessageDecorator.SetHasMessage(this, true);
                    MessageDecorator.SetMessage(this, "The Export Domain is inactive. Data can be retrieved only when the Domain is activated");
                }
                else if (Entity.storage_domain_shared_status == StorageDomainSharedStatus.Unattached)
                {
                    MessageDecorator.SetHasMessage(this, true);
                    MessageDecorator.SetMessage(this, "Export Domain is not attached to any Data Center. Data can be retrieved only when the Domain is attached to a Data Center and is active");
                }
                else
                {
                    MessageDecorator.SetHasMessage(this, false);
                }
            }
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();
            UpdateActionAvailability();
        }

        /// <summary>
        /// Empty hook for subclasses; nothing in this class calls it.
        /// </summary>
        protected virtual void UpdateItems()
        {
        }

        /// <summary>
        /// Both commands follow one rule. For example, an Active domain with two selected items
        /// enables both, while an Inactive domain or an empty or null selection disables both.
        /// </summary>
        private void UpdateActionAvailability()
        {
            RestoreCommand.IsExecutionAllowed = Entity != null && SelectedItems != null && SelectedItems.Count > 0
                && Entity.storage_domain_shared_status == StorageDomainSharedStatus.Active;

            RemoveCommand.IsExecutionAllowed = Entity != null && SelectedItems != null && SelectedItems.Count > 0
                && Entity.storage_domain_shared_status == StorageDomainSharedStatus.Active;
        }
    }
}
