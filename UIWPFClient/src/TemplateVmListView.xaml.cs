/*
 * List view code-behind that only initializes its XAML-declared components.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
	public partial class TemplateVmListView : ListView
	{
		public TemplateVmListView()
		{
			this.InitializeComponent();
		}
	}
}
