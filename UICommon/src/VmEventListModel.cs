/*
 * Shows the events of one virtual machine by building an event search string from its vm_name. It
 * searches again when the VM changes or when its vm_name property changes.
 */
using System.ComponentModel;
using Unity;
using VdcDAL;

namespace UI.Common
{
	#region Model

	public class VmEventListModel : EventListModel
	{
		public new VM Entity
		{
			get { return base.Entity as VM; }
			set { base.Entity = value; }
		}

		public VmEventListModel(IUnityContainer container)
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
			// With no VM set, base.Search is not called and the previous results stay.
			if (Entity != null)
			{
				SearchString = string.Format("events: vm.name={0}", Entity.vm_name);
				base.Search();
			}
		}

		protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.EntityPropertyChanged(sender, e);

			// Only a change to vm_name alters the search string, so other property changes do not
			// trigger a search.
			if (e.PropertyName == "vm_name")
				SearchCommand.Execute();
		}
	}

	#endregion
}
