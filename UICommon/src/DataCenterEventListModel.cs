/*
 * Lists the events of one data center. Whenever the entity is replaced, or its `name` property
 * changes, it reruns the search with a query built from the data center's name. With no entity,
 * `Search` does nothing.
 */
using VdcDAL;
using Unity;

namespace UI.Common
{
    public class DataCenterEventListModel : EventListModel
    {
        public new storage_pool Entity
        {
            get { return base.Entity as storage_pool; }
            set { base.Entity = value; }
        }

        public DataCenterEventListModel(IUnityContainer container)
            : base(container)
        {
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            // Reruns the search at once, so the list follows the selected data center.
            SearchCommand.Execute();
        }

        protected override void Search()
        {
            if (Entity != null)
            {
                // For example, a data center named DC1 gives "events: datacenter.name=DC1".
                SearchString = string.Format("events: datacenter.name={0}", Entity.name);
                base.Search();
            }
        }

        protected override void EntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            // A rename changes the query text, so the search is run again.
            if (e.PropertyName == "name")
            {
                SearchCommand.Execute();
            }
        }
    }

}
