/*
 * Code-behind that refreshes its volume-group model when a model is assigned and fetches a group's
 * details when its list item expands. On connect, it runs the model's connect command and then
 * opens a discover-targets window. Container and WindowManager are filled by Unity property
 * injection, so the view must be resolved through the container.
 */
using System.Windows;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for SelectVolumeGroupView.xaml
    /// </summary>
    public partial class SelectVolumeGroupView: ViewBase
    {
        /// <summary>
        /// Returns null when the base model is of another type.
        /// </summary>
        public SelectVolumeGroupModel Model
        {
            get { return base.Model as SelectVolumeGroupModel; }
            set { base.Model = value; }
        }

        [Dependency]
        public IUnityContainer Container { get; set; }

        [Dependency]
        public WindowManager WindowManager { get; set; }

        public SelectVolumeGroupView()
        {
            InitializeComponent();
        }

        protected override void ModelChanged()
        {
            base.ModelChanged();
            if (Model != null)
            {
                Model.RefreshCommand.Execute();
            }
        }

        private void ConnectButton_Click(object sender, RoutedEventArgs e)
        {
            Model.ConnectCommand.Execute();
            DiscoverTargetsView view = Container.Resolve<DiscoverTargetsView>();
            WindowManager.AddWindow(view);
            // The new window gets the model's Window value, which is read after ConnectCommand has
            // run.
            view.Model = Model.Window;
        }

        private void QListViewItem_OnIsExpandedChanged(object sender, RoutedEventArgs e)
        {
            QListViewItem item = (QListViewItem)e.OriginalSource;
            // Collapsing does nothing, and details are fetched again every time the item expands.
            if (item.IsExpanded)
            {
                VolumeGroupModel model = (VolumeGroupModel)item.DataContext;
                model.FetchInfoCommand.Execute();
            }

        }
    }
}
