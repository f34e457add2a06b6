/*
 * User list view whose Add and Remove buttons run the model's attach or detach command, then open
 * a FindUserView or ConfirmationView bound to the resulting Model.Window.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
	public partial class VmUserListView : ListView
	{
        public new VmUserListModel Model
        {
            get
            {
                return base.Model as VmUserListModel;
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

		public VmUserListView()
		{
			this.InitializeComponent();
		}

		private void AddButton_Click(object sender, RoutedEventArgs e)
		{
			// Both handlers act only when Model.Window is null, so a click while a window model is
			// already set opens nothing.
			if (Model.Window == null)
			{
				this.Model.AttachCommand.Execute();
				
                var view = this.Container.Resolve<FindUserView>();
				this.WindowManager.AddWindow(view);
				// Model.Window is read after the command runs, so the dialog gets the window model
				// the command left there.
				view.Model = this.Model.Window;
			}
		}

		private void RemoveButton_Click(object sender, RoutedEventArgs e)		
		{
			if (Model.Window == null)
			{
                this.Model.DetachCommand.Execute();

                var view = this.Container.Resolve<ConfirmationView>();
                this.WindowManager.AddWindow(view);
                view.Model = this.Model.Window;		
			}
		}
	}
}
