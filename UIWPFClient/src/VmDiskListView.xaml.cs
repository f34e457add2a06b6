/*
 * Code-behind for a VM's disk list: New and Edit run the matching model command and open a
 * DiskView, and Remove opens a RemoveView. Each view is resolved through Unity, registered with
 * the WindowManager and then bound to Model.Window. No handler acts while that Window is already
 * set.
 */
using System.Windows;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for VmDiskListView.xaml
    /// </summary>
    public partial class VmDiskListView : ListView
    {
        /// <summary>
        /// Typed view of the base Model; the getter yields null for a model of any other type.
        /// </summary>
        public new VmDiskListModel Model
        {
            get { return base.Model as VmDiskListModel; }
            set { base.Model = value; }
        }

        [Dependency]
        public IUnityContainer Container { get; set; }

        [Dependency]
        public WindowManager WindowManager { get; set; }

        public VmDiskListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// New and Edit open the same DiskView type; they differ only in which command filled
        /// Model.Window before the view is bound.
        /// </summary>
        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.NewCommand.Execute();
                DiskView view = Container.Resolve<DiskView>();
                WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.EditCommand.Execute();
                DiskView view = Container.Resolve<DiskView>();
                WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            if (Model.Window == null)
            {
                Model.RemoveCommand.Execute();
                RemoveView view = Container.Resolve<RemoveView>();
                WindowManager.AddWindow(view);
                view.Model = Model.Window;
            }
        }
    }
}
