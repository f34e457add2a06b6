/*
 * Opens the policy edit window from this view. The edit command runs first. Then a
 * ClusterPolicyEditView is resolved, registered with the window manager and bound to the window
 * model now in Model.Window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for ClusterPolicyView.xaml
    /// </summary>
    public partial class ClusterPolicyView : ViewBase
    {
        public new ClusterPolicyModel Model
        {
            get { return base.Model as ClusterPolicyModel; }
            set { base.Model = value; }
        }

        [Unity.Dependency]
        public IUnityContainer Container { get; set; }

        [Unity.Dependency]
        public WindowManager WindowManager { get; set; }


        public ClusterPolicyView()
        {
            InitializeComponent();
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            // Skipped while a window model already exists, which keeps this view to one edit
            // window at a time.
            if (this.Model.Window == null)
            {
                this.Model.EditCommand.Execute();

                //New Window window appears
                ClusterPolicyEditView cw = this.Container.Resolve<ClusterPolicyEditView>();
                WindowManager.AddWindow(cw);
                // Model.Window is read only after Execute, because before it the property was
                // null, as the guard above required.
                cw.Model = Model.Window;
            }
        }
    }
}
