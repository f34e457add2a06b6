/*
 * Both buttons follow one sequence: run a model command, resolve a window view from the injected
 * Unity container, register it with the window manager and give it the window model the command
 * placed in Model.Window. Install opens an InstallView and edit opens a HostView.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for HostGeneralView.xaml
    /// </summary>
    public partial class HostGeneralView : ViewBase
    {
        public new HostGeneralModel Model
        {
            get { return base.Model as HostGeneralModel; }
            set { base.Model = value; }
        }

        [Unity.Dependency]
        public IUnityContainer Container { get; set; }

        [Unity.Dependency]
        public WindowManager WindowManager { get; set; }


        public HostGeneralView()
        {
            InitializeComponent();
        }

        private void InstallButton_Click(object sender, RoutedEventArgs e)
        {
            // Neither handler checks for an existing Model.Window, so each click runs the command
            // again and opens another window.
            this.Model.InstallCommand.Execute();

            InstallView iv = this.Container.Resolve<InstallView>();
            WindowManager.AddWindow(iv);
            iv.Model = Model.Window;
        }

        private void EditHostButton_Click(object sender, RoutedEventArgs e)
        {
            this.Model.EditHostCommand.Execute();

            HostView lv = this.Container.Resolve<HostView>();
            WindowManager.AddWindow(lv);
            lv.Model = Model.Window;
        }
    }
}
