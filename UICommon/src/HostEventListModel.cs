/*
 * Lists events for one host: setting the host or renaming it re-runs the search with a query
 * filtered by the host's name, and with no host no search runs.
 */
using System.ComponentModel;
using Unity;
using VdcDAL;

namespace UI.Common
{
	public class HostEventListModel : EventListModel
	{
		public new VDS Entity
		{
			// Anything that is not a host reads back as null.
			get { return base.Entity as VDS; }
			set { base.Entity = value; }
		}

		public HostEventListModel(IUnityContainer container)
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
				SearchString = string.Format("events: host.name={0}", Entity.vds_name);
				base.Search();
			}
		}

		protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.EntityPropertyChanged(sender, e);

			if (e.PropertyName == "vds_name")
				SearchCommand.Execute();
		}
	}
}
