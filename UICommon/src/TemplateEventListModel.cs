/*
 * Shows the events of one template by building an event search string from its name. It searches
 * again when the template changes or when its name property changes.
 */
using System.ComponentModel;
using Unity;
using VdcDAL;

namespace UI.Common
{
	public class TemplateEventListModel : EventListModel
	{
		public new VmTemplate Entity
		{
			get { return base.Entity as VmTemplate; }
			set { base.Entity = value; }
		}

		public TemplateEventListModel(IUnityContainer container)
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
			// With no template set, the search is skipped and the previous results stay.
			if (Entity != null)
			{
				SearchString = string.Format("Events:event_template={0}", Entity.name);
				base.Search();
			}
		}

		protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.EntityPropertyChanged(sender, e);

			// Only a change to name alters the search string, so other property changes do not
			// trigger a search.
			if (e.PropertyName == "name")
				SearchCommand.Execute();
		}
	}
}
