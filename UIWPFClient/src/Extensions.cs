/*
 * Helpers for walking WPF element trees and deferring work to the dispatcher. The ancestor search
 * climbs logical parents, falling back to the templated parent when an element has none.
 * Descendant collection walks logical children depth-first, root first, into one shared list.
 * AsyncEach queues each item on the current thread's dispatcher instead of running it inline.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace UI.WPFClient
{
    public static class Extensions
    {
        public static T FindAncestorOfType<T>(
            this DependencyObject child) where T : class
        {
            return FindAncestorOfTypeInternal<T>(child);
        }

        static T FindAncestorOfTypeInternal<T>(DependencyObject child) where T : class
        {
            DependencyObject parent = LogicalTreeHelper.GetParent(child);

            // Elements built from a control template have no logical parent, so the climb
            // continues through the control that applied the template.
            if (parent == null && child is FrameworkElement)
            {
                parent = ((FrameworkElement)child).TemplatedParent;
            }

            // Running out of parents in both trees yields null rather than throwing.
            if (parent == null) return null;

            if (parent != null && parent is T)
            {
                return parent as T;
            }
            else
            {
                return FindAncestorOfTypeInternal<T>(parent);
            }
        }

        public static IList<UIElement> DescendantsAndSelf(this UIElement root)
        {
            IList<UIElement> list = new List<UIElement>();
            DescendantsAndSelfInternal(list, root, null);
            return list;
        }

        public static IList<UIElement> DescendantsAndSelf(this UIElement root, Type exceptType)
        {
            IList<UIElement> list = new List<UIElement>();
            DescendantsAndSelfInternal(list, root, exceptType);
            return list;
        }


        static void DescendantsAndSelfInternal(IList<UIElement> list, UIElement root, Type exceptType)
        {
            list.Add(root);

            foreach (object child in LogicalTreeHelper.GetChildren(root))
            {
                // Exclusion compares exact types, so subclasses of exceptType are still walked. An
                // excluded element's whole subtree is skipped, as are non-UIElement children such
                // as plain strings.
                if (child is UIElement && child.GetType() != exceptType)
                {
                    DescendantsAndSelfInternal(list, child as UIElement, exceptType);
                }
            }
        }

        public static T FindResource<T>(this FrameworkElement element, object resoureKey) where T : class
        {
            // Yields null both for a missing key and for a resource that is not a T.
            return element.TryFindResource(resoureKey) as T;
        }

        public static void AsyncEach<T>(this IEnumerable<T> source, DispatcherPriority priority, Action<T> action)
        {
            foreach (var item in source)
            {
                // Returns before any action runs. Each item becomes its own dispatcher operation
                // at the given priority.
                Dispatcher.CurrentDispatcher.BeginInvoke(priority, action, item);
            }
        }
    }
}
