/*
 * Code-behind for a WindowView that only builds its XAML-defined layout and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Common;
using Slider = System.Windows.Controls.Slider;

namespace UI.WPFClient
{
	/// <summary>
	/// Interaction logic for AssignTagsView.xaml
	/// </summary>
	public partial class AssignTagsView : WindowView
	{
        public AssignTagsView()
		{
			InitializeComponent();
		}
	}
}
