/*
 * Shows the virtual machines matched by the name of the template held in Entity; each new template
 * reruns the search.
 */
using System;
using System.Linq.Expressions;
using Unity;
using VdcDAL;

namespace UI.Common
{
    public class TemplateVmListModel : VmListModel
    {
        public new VmTemplate Entity
        {
            get { return base.Entity as VmTemplate; }
            set { base.Entity = value; }
        }

        public TemplateVmListModel(IUnityContainer container) : base(container)
        {
            Title = "Virtual Machines";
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
                // Template t1 gives Vms: template.name=t1; with no template nothing is searched.
                SearchString = String.Format("Vms: template.name={0}", Entity.name);
                base.Search();
            }
        }
    }
}
