/*
 * Opens the cluster-network management window from this list view. The click handler runs the
 * model's manage command. It then resolves a management view from the injected Unity container,
 * registers it with the window manager and binds it to the window model the command left in
 * Model.Window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for ClusterNetworkListView.xaml
    /// </summary>
    public partial class ClusterNetworkListView : ListView
    {
        public new ClusterNetworkListModel Model
        {
            get { return base.Model as ClusterNetworkListModel; }
            set { base.Model = value; }
        }

        [Unity.Dependency]
        public IUnityContainer Container { get; set; }

        [Unity.Dependency]
        public WindowManager WindowManager { get; set; }


        public ClusterNetworkListView()
        {
            InitializeComponent();
        }

        private void ManageButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens while a window model is already set, so a repeated click cannot open
            // a second window.
            if (this.Model.Window == null)
            {
                this.Model.ManageCommand.Execute();

                //New Window window appears
                ManageClusterNetworksView cnw = this.Container.Resolve<ManageClusterNetworksView>();
                WindowManager.AddWindow(cnw);
                cnw.Model = Model.Window;
            }
        }
    }
}
