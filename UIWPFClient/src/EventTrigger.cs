/*
 * Fires its actions when a named event is raised on the element's data context rather than on the
 * element itself. The subscription follows the data context: each change unhooks the event from
 * the old object and hooks it on the new one, found by reflection from EventName. When the event
 * is raised, the actions receive the current data context as their parameter.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Interactivity;

namespace UI.WPFClient
{
    public class EventTrigger : TriggerBase<FrameworkElement>
    {
        public string EventName { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DataContextChanged += new DependencyPropertyChangedEventHandler(AssociatedObject_DataContextChanged);
        }

        EventInfo ei;
        /// <summary>
        /// The same delegate instance has to be kept for removal, because RemoveEventHandler
        /// detaches only the instance that was added.
        /// </summary>
        EventHandler handler;

        void AssociatedObject_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
                RemoveHandler(e.OldValue);
            if (e.NewValue != null)
            {
                Type t = e.NewValue.GetType();
                ei = t.GetEvent(EventName);
                handler = new EventHandler(OnEvent);
                // Reflection only accepts a handler whose type matches the event's delegate type,
                // so the named event has to be a plain EventHandler event.
                ei.AddEventHandler(e.NewValue, handler);
            }
        }

        private void RemoveHandler(object dataContext)
        {
            Type t = dataContext.GetType();
            ei = t.GetEvent(EventName);
            ei.RemoveEventHandler(dataContext, handler);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DataContextChanged -= new DependencyPropertyChangedEventHandler(AssociatedObject_DataContextChanged);
            if (AssociatedObject.DataContext != null)
                RemoveHandler(AssociatedObject.DataContext);
            base.OnDetaching();
        }
        private void OnEvent(object sender, EventArgs e)
        {
            InvokeActions(AssociatedObject.DataContext);
        }

    }
}
