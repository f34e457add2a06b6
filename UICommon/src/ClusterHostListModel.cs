/*
 * Lists the hosts of one cluster. Setting the cluster or renaming it reruns a search whose query
 * filters hosts by the cluster's name, and the inherited host list code runs that search.
 */
using System.ComponentModel;
using Unity;
using VdcDAL;

namespace UI.Common
{
    public class ClusterHostListModel : HostListModel
    {

        public VDSGroup Entity
        {
            get { return base.Entity as VDSGroup; }
            set { base.Entity = value; }
        }

        public ClusterHostListModel(IUnityContainer container)
            : base(container)
        {
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            SearchCommand.Execute();
        }

        /// <summary>
        /// With no cluster set nothing is searched and the list keeps its previous items; a cluster
        /// named Default gives the query "hosts: cluster=Default".
        /// </summary>
        protected override void Search()
        {
            if (Entity != null)
            {
                SearchString = string.Format("hosts: cluster={0}", Entity.name);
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
