/*
 * Code-behind for a list view that shows its base Model typed as a storage VM list model. It
 * receives the Unity container and window manager by property injection, and its constructor only
 * loads the XAML component.
 */
using UI.Common;
using System.Windows.Controls;
using System.Windows;
using Unity;

namespace UI.WPFClient
{
    public partial class StorageVmListView : ListView
    {

        new public StorageVmListModel Model
        {
            get { return base.Model as StorageVmListModel; }
            set { base.Model = value; }
        }

        [Dependency]
        public IUnityContainer Container { get; set; }

        [Dependency]
        public WindowManager WindowManager { get; set; }

        public StorageVmListView()
        {
            InitializeComponent();
        }
    }
}
