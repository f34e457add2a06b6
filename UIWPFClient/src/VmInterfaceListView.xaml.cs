/*
 * Interface list view with new, edit and remove buttons. Each handler acts only while Model.Window
 * is null. It runs the matching model command and opens a view bound to the window model that
 * command set: a VmInterfaceView for new and edit, a RemoveView for removal.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for VmInterfaceListView.xaml
    /// </summary>
    public partial class VmInterfaceListView : ListView
    {
        public new VmInterfaceListModel Model
        {
            get { return base.Model as VmInterfaceListModel; }
            set { base.Model = value; }
        }

        [Unity.Dependency]
        public IUnityContainer Container { get; set; }

        [Unity.Dependency]
        public WindowManager WindowManager { get; set; }


        public VmInterfaceListView()
        {
            InitializeComponent();
        }

        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while a window model is still set, so this list drives at most
            // one such window at a time.
            if (this.Model.Window == null)
            {
                this.Model.NewCommand.Execute();

                VmInterfaceView lv = this.Container.Resolve<VmInterfaceView>();
                WindowManager.AddWindow(lv);
                // Model.Window is read after Execute, so the view receives the window model the
                // command just set.
                lv.Model = Model.Window;
            }
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.Model.Window == null)
            {
                this.Model.EditCommand.Execute();

                VmInterfaceView lv = this.Container.Resolve<VmInterfaceView>();
                WindowManager.AddWindow(lv);
                lv.Model = Model.Window;
            }

        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.Model.Window == null)
            {
                this.Model.RemoveCommand.Execute();

                RemoveView rv = this.Container.Resolve<RemoveView>();
                WindowManager.AddWindow(rv);
                rv.Model = Model.Window;
            }
        }
    }
}
