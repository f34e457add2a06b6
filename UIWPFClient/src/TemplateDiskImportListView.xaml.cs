/*
 * List view code-behind that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;


namespace UI.WPFClient
{
	public partial class TemplateDiskImportListView : ListView
	{
		public TemplateDiskImportListView()
		{
			this.InitializeComponent();
		}
	}
}
