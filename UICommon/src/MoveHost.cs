/*
 * Lists the hosts that can be moved into the chosen cluster. The list is rebuilt on every cluster
 * change, and hosts that were selected before stay selected. Validate only requires that a cluster
 * is chosen.
 */
using System.Collections.Generic;
using System.Linq;
using Unity;
using VdcDAL;

namespace UI.Common
{
	public class MoveHost : ListModel
	{
		public ChooseFieldModel Cluster { get; private set; }

		public MoveHost(IUnityContainer container)
			: base(container)
		{
			Cluster = new ChooseFieldModel();
			Cluster.ValueChanged += Cluster_ValueChanged;
		}

		void Cluster_ValueChanged(object sender, System.EventArgs e)
		{
			// Clearing the cluster leaves the current host list as it is.
			if (Cluster.Value != null)
			{
				var group = Cluster.ValueAs<VDSGroup>();
				var clusters = Cluster.Options.Cast<VDSGroup>();

				// Keeps a host only if it belongs to none of the offered clusters, is Up or
				// NonOperational, and has an unknown version or one at least equal to the chosen
				// cluster's compatibility version.
				List<VDS> hosts = DataProvider.GetHostList().Where(a =>
					clusters.All(b => b.ID != a.vds_group_id) &&
					(a.status == VDSStatus.Up || a.status == VDSStatus.NonOperational) &&
					(a.Version.FullVersion == null || a.Version.FullVersion.GetFriendlyVersion() >= group.compatibility_version)).ToList();

				List<EntityModel> newItems = hosts.Select(a => new EntityModel(Container) { Entity = a }).ToList();
				IEnumerable<int> previouslySelectedHostIDs = new List<int>();

				// Reads the selected host ids from the old items before Items is replaced, so that
				// the selection can be restored on the new models below.
				if (Items != null)
					previouslySelectedHostIDs = from a in Items.Cast<EntityModel>()
											where Selector.GetIsSelected(a)
											select (a.Entity as VDS).vds_id;

				Items = newItems;

				// Restore previously selected hosts
				newItems.Each(a => Selector.SetIsSelected(a, previouslySelectedHostIDs.Contains((a.Entity as VDS).vds_id)));
			}
		}

		#region Validation

		internal bool Validate()
		{
			Cluster.IsValueValid = true;
			Cluster.Accept(new NotEmptyValidator());

			return Cluster.IsValueValid;
		}

		#endregion
	}
}
