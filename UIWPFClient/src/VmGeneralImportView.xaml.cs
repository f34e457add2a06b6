/*
 * View code-behind, derived from ViewBase, that only initializes its XAML components.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
	public partial class VmGeneralImportView : ViewBase
	{
		public VmGeneralImportView()
			: base()
		{
			this.InitializeComponent();
		}
	}
}
