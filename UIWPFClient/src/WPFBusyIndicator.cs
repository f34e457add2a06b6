/*
 * Turns IsBusy into a progress view. Each change to true resolves a new InfiniteProgressView from
 * the container, hands it to the window manager and opens it. A change to false closes the view
 * opened most recently.
 */
using Unity;
using System.Windows;
using UI.Common;

namespace UI.WPFClient
{
    public class WPFBusyIndicator : DependencyObject, IBusyIndicator
    {
        bool isBusy;
        WindowView view;

        [Dependency]
        public WindowManager WindowManager { get; set; }
        [Dependency]
        public IUnityContainer Container { get; set; }

        public bool IsBusy
        {
            get { return this.isBusy; }
            set
            {
                // Repeating the current value does nothing, so setting true twice never opens a
                // second view.
                if (this.isBusy != value)
                {
                    this.isBusy = value;

                    this.OnIsBusyChanged();
                }
            }
        }

        void OnIsBusyChanged()
        {
            if (this.IsBusy)
            {
                this.view = this.Container.Resolve<InfiniteProgressView>();
                this.WindowManager.AddWindow(this.view);
                this.view.IsOpen = true;
            }
            else
            {
                if (this.view != null)
                {
                    this.view.IsOpen = false;
                }
            }
        }
    }
}
