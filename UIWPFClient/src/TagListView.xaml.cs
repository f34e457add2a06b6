/*
 * Tag tree view whose New, Edit and Remove buttons each run a model command and then open a
 * TagView or RemoveView bound to the Model.Window that command leaves behind. Right-clicking a
 * tree item selects it, and every selection change is copied into Model.SelectedItem.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UI.WPFClient
{
	using Unity;
	using UI.Common;

	public partial class TagListView : ViewBase
	{
        /// <summary>
        /// Hides the base Model with a typed one; the getter returns null when the bound model is
        /// not a TagListModel.
        /// </summary>
        public new TagListModel Model
        {
            get
            {
                return base.Model as TagListModel;
            }
            set
            {
                base.Model = value;
            }
        }

		[Dependency]
		public IUnityContainer Container { get; set; }

		[Dependency]
		public WindowManager WindowManager { get; set; }

		public TagListView()
		{
			this.InitializeComponent();
		}

		private void NewButton_Click(object sender, RoutedEventArgs e)
		{
			this.Model.NewCommand.Execute();
			var view = this.Container.Resolve<TagView>();
			this.WindowManager.AddWindow(view);
			view.Model = this.Model.Window;
		}

		private void EditButton_Click(object sender, RoutedEventArgs e)
		{
			this.Model.EditCommand.Execute();
			var view = this.Container.Resolve<TagView>();
			this.WindowManager.AddWindow(view);
			view.Model = this.Model.Window;
		}

		private void RemoveButton_Click(object sender, RoutedEventArgs e)
		{
			this.Model.RemoveCommand.Execute();
			var view = this.Container.Resolve<RemoveView>();
			this.WindowManager.AddWindow(view);
			view.Model = this.Model.Window;
		}

		private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseEventArgs e)
		{
			var treeViewItem = sender as TreeViewItem;
			if (this.Model != null)
			{
				// Selecting the item raises TreeView.SelectedItemChanged, so a right-clicked node
				// reaches Model.SelectedItem through the handler below.
				treeViewItem.IsSelected = true;
				treeViewItem.Focus();
			}
		}

		private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (this.Model != null)
			{
				this.Model.SelectedItem = e.NewValue as TagModel;
			}
		}
	}
}
