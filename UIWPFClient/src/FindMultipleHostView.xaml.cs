/*
 * Window view code-behind that only initializes the components declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
	public partial class FindMultipleHostView : WindowView
	{
		public FindMultipleHostView()
		{
			this.InitializeComponent();
		}
	}
}
