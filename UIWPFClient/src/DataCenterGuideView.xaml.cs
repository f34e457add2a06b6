/*
 * Window view code-behind that only loads its XAML layout.
 */
using System.Windows;

namespace UI.WPFClient
{
	public partial class DataCenterGuideView : WindowView
	{
		public DataCenterGuideView()
		{
			this.InitializeComponent();
		}
	}
}
