/*
 * Code-behind for a window view whose three buttons each set the bound ClusterPolicyModel's
 * SelectionAlgorithm to None, EvenlyDistribute or PowerSave.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Common;
using VdcDAL;

namespace UI.WPFClient
{
	public partial class ClusterPolicyEditView : WindowView
	{
		public ClusterPolicyEditView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Each handler casts Model to ClusterPolicyModel before writing, so it expects that model
		/// type to be bound.
		/// </summary>
		private void NoneButton_Click(object sender, RoutedEventArgs e)
		{
			(this.Model as ClusterPolicyModel).SelectionAlgorithm = VdsSelectionAlgorithm.None;
		}

		private void EvenlyButton_Click(object sender, RoutedEventArgs e)
		{
			(this.Model as ClusterPolicyModel).SelectionAlgorithm = VdsSelectionAlgorithm.EvenlyDistribute;
		}

		private void PowerSaveButton_Click(object sender, RoutedEventArgs e)
		{
			(this.Model as ClusterPolicyModel).SelectionAlgorithm = VdsSelectionAlgorithm.PowerSave;
		}
		
	}
}
