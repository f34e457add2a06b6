/*
 * A view shown as a window, in which three things are wired up. The IsOpen property raises Opened
 * when it becomes true and Closed when it becomes false, through its dependency-property callback.
 * Escape and Enter run the cancel and default commands of the model's WindowDecorator. The
 * template part PART_DragHandle is handed to a default DraggableBehavior when no such behavior is
 * attached yet.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using UI.Common;

namespace UI.WPFClient
{
    [TemplatePart(Name="PART_DragHandle", Type=typeof(FrameworkElement))]
    public class WindowView : ViewBase
    {
        /// <summary>
        /// Starting from an empty delegate lets both events be raised without a null check, even
        /// with no subscribers.
        /// </summary>
        private EventHandler m_Opened = ((sender, args) => { });
        private EventHandler m_Closed = ((sender, args) => { });

        public event EventHandler Opened
        {
            add { m_Opened += value; }
            remove { m_Opened -= value; }
        }

        public event EventHandler Closed
        {
            add { m_Closed += value; }
            remove { m_Closed -= value; }
        }

        [Unity.Dependency]
        public WindowManager WindowManager { get; set; }
        /// <summary>
        /// Filled in OnApplyTemplate from the template, and null until then.
        /// </summary>
        public FrameworkElement DragHandle { get; private set; }

        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register("HeaderTemplate", typeof(System.Windows.DataTemplate), typeof(WindowView),
                                        new UIPropertyMetadata(null));

        public System.Windows.DataTemplate HeaderTemplate
        {
            get { return (System.Windows.DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(WindowView),
                                        new UIPropertyMetadata(false, OnIsOpenChanged));

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the effective value actually changes, so setting IsOpen to its
        /// current value raises neither event.
        /// </summary>
        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WindowView w = (WindowView)d;
            w.OnIsOpenChanged();
        }

        private void OnIsOpenChanged()
        {
            if (IsOpen)
                m_Opened(this, EventArgs.Empty);
            else
                m_Closed(this, EventArgs.Empty);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.Key)
            {
                case Key.Escape:
                    Model m = Model as Model;
                    // Escape acts only if the model holds an entry under the key WindowDecorator
                    // and that entry has a cancel command. Otherwise the key stays unhandled and
                    // keeps routing.
                    if (m != null && m.Decorators.ContainsKey("WindowDecorator"))
                    {
                        WindowDecorator w = (WindowDecorator)m.Decorators["WindowDecorator"];
                        if (w.CancelCommand != null)
                        {
                            w.CancelCommand.Execute();
                            e.Handled = true;
                        }
                    }
                    break;
                case Key.Enter:
                    m = Model as Model;
                    // Enter follows the same rules as Escape, using DefaultCommand instead.
                    if (m != null && m.Decorators.ContainsKey("WindowDecorator"))
                    {
                        WindowDecorator w = (WindowDecorator)m.Decorators["WindowDecorator"];
                        if (w.DefaultCommand != null)
                        {
                            w.DefaultCommand.Execute();
                            e.Handled = true;
                        }
                    }
                    break;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The result is null when the template has no element of that name, or when that
            // element is not a FrameworkElement.
            DragHandle = GetTemplateChild("PART_DragHandle") as FrameworkElement;
            // if no DraggableBehavior is attached yet add the default one
            // to the view ...
            BehaviorCollection bc = Interaction.GetBehaviors(this);
            if (bc != null)
            {
                // Checking first keeps a DraggableBehavior declared in markup from being joined by
                // a second one. The default behavior receives the template's drag handle, which
                // may be null.
                if (!bc.Any(a => a is DraggableBehavior))
                {
                    DraggableBehavior db = new DraggableBehavior { DragHandle = DragHandle };
                    db.Attach(this);
                }
            }
        }
    }
}
