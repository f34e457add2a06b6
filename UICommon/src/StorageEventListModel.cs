/*
 * Lists the events for one storage domain by turning the domain's name into an event search, and
 * it runs the search again when the entity changes or its name changes.
 */
using VdcDAL;

namespace UI.Common
{
    public class StorageEventListModel : EventListModel
    {
        public new storage_domains Entity
        {
            // Returns null when the base entity is not a storage_domains, and in that case Search
            // does nothing.
            get { return base.Entity as storage_domains; }
            set { base.Entity = value; }
        }

        public StorageEventListModel(Unity.IUnityContainer container)
            : base(container)
        {
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            SearchCommand.Execute();
        }

        protected override void Search()
        {
            if (Entity != null)
            {
                // For a storage named data1, this gives "events: event_storage=data1".
                SearchString = string.Format("events: event_storage={0}", Entity.storage_name);
                base.Search();
            }
        }

        protected override void EntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);
            if (e.PropertyName == "storage_name")
            {
                SearchCommand.Execute();
            }
        }
    }
}
