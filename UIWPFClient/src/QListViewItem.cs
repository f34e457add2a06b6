/*
 * A list row container that can be expanded. Changing IsExpanded in either direction raises the
 * bubbling IsExpandedChanged routed event, and the static add/remove methods let XAML attach
 * handlers for it on any element. Pressing Enter or double-clicking the row invokes
 * Commands.EditCommand. ExpandBodyTemplate is only stored here, for templates to bind to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UI.WPFClient
{
    public class QListViewItem : ListViewItem
    {
        /// <summary>
        /// Bubbling, so a handler on an ancestor such as the list view hears expand and collapse
        /// from every row.
        /// </summary>
        public static readonly RoutedEvent IsExpandedChangedEvent = EventManager.RegisterRoutedEvent("IsExpandedChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(QListViewItem));
        /// <summary>
        /// Defaults to false, so rows start collapsed.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(QListViewItem), new UIPropertyMetadata(false, IsExpandedChanged));
        public static readonly DependencyProperty ExpandBodyTemplateProperty = DependencyProperty.Register("ExpandBodyTemplate", typeof(DataTemplate), typeof(QListViewItem), new UIPropertyMetadata(null, null));

        /// <summary>
        /// Follows the naming pattern WPF uses to allow this event to be attached in XAML. Objects
        /// that are not UIElements are ignored silently.
        /// </summary>
        public static void AddIsExpandedChangedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            var element = d as UIElement;
            if (element != null)
            {
                element.AddHandler(IsExpandedChangedEvent, handler);
            }
        }

        public static void RemoveIsExpandedChangedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            var element = d as UIElement;
            if (element != null)
            {
                element.RemoveHandler(IsExpandedChangedEvent, handler);
            }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        private static void IsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var lvItem = (QListViewItem)d;
            lvItem.IsExpandedChanged();
        }

        public DataTemplate ExpandBodyTemplate
        {
            get { return (DataTemplate)GetValue(ExpandBodyTemplateProperty); }
            set { SetValue(ExpandBodyTemplateProperty, value); }
        }

        public QListViewItem()
        {
            // Both gestures invoke the same routed command. It has an effect only if an element
            // along the route binds Commands.EditCommand.
            InputBindings.Add(new InputBinding(Commands.EditCommand, new KeyGesture(Key.Return)));
            InputBindings.Add(new InputBinding(Commands.EditCommand, new MouseGesture(MouseAction.LeftDoubleClick)));
        }

        private void IsExpandedChanged()
        {
            // Raised on every change, whether the row expands or collapses. Handlers read
            // IsExpanded to know which.
            RaiseEvent(new RoutedEventArgs(IsExpandedChangedEvent));
        }
    }
}
