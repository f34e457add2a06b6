/*
 * Shows the virtual machines matched by the name of the host held in Entity; a new host or a
 * rename of the current one reruns the search.
 */
using System;
using Unity;using System.ComponentModel;
using VdcDAL;

namespace UI.Common
{
    public class HostVmListModel : VmListModel
    {

        public new VDS Entity
        {
            get { return base.Entity as VDS; }
            set { base.Entity = value; }
        }

        public HostVmListModel(IUnityContainer container) : base(container)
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
                // For a host named h1 the query is Vms: host.name=h1, with the name inserted
                // unquoted.
                SearchString = String.Format("Vms: host.name={0}", Entity.vds_name);
                base.Search();
            }
        }

        /// <summary>
        /// Whenever we change the entity name we need to update the Virtual Machines tab
        /// </summary>
        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);
            // Other property changes on the host leave the list as it is.
            if (e.PropertyName == "vds_name")
            {
                SearchCommand.Execute();
            }
        }


    }
}
