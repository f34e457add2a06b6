/*
 * Lists the clusters of one data center whose entity is a storage_pool. Search runs whenever the
 * entity is replaced or its name property changes, filtering clusters by the data center's current
 * name. While no storage_pool is set, Search does nothing and the list keeps its old contents.
 */
using Unity;
using VdcDAL;
using System.ComponentModel;

namespace UI.Common
{
    public class DataCenterClusterListModel : ClusterListModel
    {
        
        public storage_pool Entity
        {
            // Returns null when the base entity is not a storage_pool, which makes Search skip.
            get { return base.Entity as storage_pool; }
            set { base.Entity = value; }
        }

        public DataCenterClusterListModel(IUnityContainer container) : base(container)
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
                // For example, a data center named dc1 gives "clusters: datacenter.name=dc1".
                SearchString = string.Format("clusters: datacenter.name={0}", Entity.name);
                base.Search();
            }
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);
            if (e.PropertyName == "name")
            {                
                SearchCommand.Execute();
            }
        }
    }
}
