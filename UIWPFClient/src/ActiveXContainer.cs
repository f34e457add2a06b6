/*
 * Wraps Windows Forms controls in zero-sized WindowsFormsHost elements kept in the Items
 * dependency property, so a bound WPF view can place them. Add wraps each object it is given.
 * Remove finds the host for that object, takes it out of the list, detaches the child and then
 * disposes the host.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Control = System.Windows.Forms.Control;

namespace UI.WPFClient
{
    public class ActiveXContainer : DependencyObject
    {
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(IList<WindowsFormsHost>),
                                        typeof(ActiveXContainer), new UIPropertyMetadata(null));

        public ActiveXContainer()
        {
            // An observable collection raises change notifications, so bound views see hosts as
            // they are added or removed.
            Items = new ObservableCollection<WindowsFormsHost>();
        }

        public IList<WindowsFormsHost> Items
        {
            get { return (IList<WindowsFormsHost>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public void Add(object item)
        {
            // The cast throws if the item is not a Windows Forms Control.
            Items.Add(new WindowsFormsHost { Child = (Control)item, Width = 0, Height = 0 });
        }

        public void Remove(object item)
        {
            // Only the first matching host is removed, so an item added twice leaves one host
            // behind.
            var host = Items.FirstOrDefault(a => a.Child == item);
            if (host != null)
            {
                Items.Remove(host);
                host.Child = null;
                host.Dispose();
            }
        }
    }
}
