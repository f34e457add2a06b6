/*
 * Shows the VMs of one cluster. Setting Entity runs a search, and Search builds a cluster query
 * from the cluster's name before calling the base search. A rename of the entity triggers the
 * search again. Search does nothing while Entity is null.
 */
using System;
using System.ComponentModel;
using Unity;
using VdcDAL;

namespace UI.Common
{
    /// <summary>
    /// Model that responsible to provide data needed for ClusterView when displays List of VMs
    /// </summary>
    public class ClusterVmListModel : VmListModel
    {
        public new VDSGroup Entity
        {
            get { return base.Entity as VDSGroup; }
            set { base.Entity = value; }
        }

        public ClusterVmListModel(IUnityContainer container)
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
                // The query embeds the cluster name, so a cluster named "A" searches "Vms:
                // cluster=A".
                SearchString = String.Format("Vms: cluster={0}", Entity.name);
                base.Search();
            }
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            // The search string depends on the name, so only a name change needs a new search.
            if (e.PropertyName == "name")
            {
                SearchCommand.Execute();
            }
        }
    }
}
