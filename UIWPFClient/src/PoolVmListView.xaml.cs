/*
 * List view whose Detach button runs the model's detach command and then opens a ConfirmationView
 * bound to the window model the command leaves in Model.Window.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
	public partial class PoolVmListView : ListView
	{
        public new PoolVmListModel Model
        {
            get
            {
                return base.Model as PoolVmListModel;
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

		public PoolVmListView()
		{
			this.InitializeComponent();
		}
		
		private void DetachButton_Click(object sender, RoutedEventArgs e)		
		{
			// Does nothing while Model.Window is set, so a click while a window model exists opens
			// no second dialog.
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
