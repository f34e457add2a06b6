/*
 * List view that loads its XAML layout and has an empty CustomAction click handler.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
	public partial class EventListView : ListView
	{
		public EventListView()
		{
			this.InitializeComponent();
		}

		private void CustomAction_Click(object sender, RoutedEventArgs e)
		{
		}
	}
}
