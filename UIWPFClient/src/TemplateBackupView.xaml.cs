/*
 * List view for template backups that opens dialogs for the model's restore and remove commands.
 * It also listens to the bound model's PropertyChanged and, when Window becomes a
 * ConfirmationModel, opens a ConfirmationView for it. A flag turns that listener off while Remove
 * runs, since Remove opens its own RemoveView.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using System.ComponentModel;
using UI.Common;

namespace UI.WPFClient
{
	public partial class TemplateBackupView : ListView
	{
		/// <summary>
		/// True only inside RemoveButton_Click; while set, Window changes raised by the model open
		/// no ConfirmationView.
		/// </summary>
		private bool supressModelChangingEvent = false;

        
        public new TemplateBackupModel Model
        {
            get
            {
                return base.Model as TemplateBackupModel;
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

		public TemplateBackupView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Moves the PropertyChanged subscription from the old model to the new one, so only the
		/// bound model's changes are handled and a replaced model stops opening windows here.
		/// </summary>
		protected override void ModelChanging(Model newValue, Model oldValue)
		{
			base.ModelChanging(newValue, oldValue);

			if (oldValue != null)
			{
				oldValue.PropertyChanged -= new PropertyChangedEventHandler(Model_PropertyChanged);
			}

			if (newValue != null)
			{
				newValue.PropertyChanged += new PropertyChangedEventHandler(Model_PropertyChanged);
			}
		}

		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!this.supressModelChangingEvent)
			{
				// Get window model using reflection
                if (e.PropertyName == "Window")
                {
                    // Reads Window by reflection on the sender's runtime type, so the handler
                    // works for whichever model raised the event.
                    object windowModel = sender.GetType().GetProperty("Window").GetValue(sender, null);
                    WindowView windowView = null;

                    if (windowModel is ConfirmationModel)
                    {
                        windowView = this.Container.Resolve<ConfirmationView>();
                        this.WindowManager.AddWindow(windowView);
                        windowView.Model = windowModel;
                    }
                }
			}
		}
		
		private void RestoreButton_Click(object sender, RoutedEventArgs e)		
		{
			this.Model.RestoreCommand.Execute();
            var view = this.Container.Resolve<ImportTemplateView>();
            this.WindowManager.AddWindow(view);
            view.Model = this.Model.Window;
		}

		private void RemoveButton_Click(object sender, RoutedEventArgs e)
		{
			this.supressModelChangingEvent = true;
			this.Model.RemoveCommand.Execute();

			var view = this.Container.Resolve<RemoveView>();
			this.WindowManager.AddWindow(view);
			view.Model = this.Model.Window;
			this.supressModelChangingEvent = false;
		}
	}
}
