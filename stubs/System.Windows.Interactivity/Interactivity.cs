// Stand-in for System.Windows.Interactivity (WPF attached behaviors and triggers), written from the
// admin GUI's callers: behaviors and triggers attach to one element, triggers run their actions.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>Something that attaches to one DependencyObject.</summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public abstract class AttachedObjectBase : Animatable, IAttachedObject
    {
        private DependencyObject associatedObject;
        private readonly Type associatedType;

        protected AttachedObjectBase(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        DependencyObject IAttachedObject.AssociatedObject { get { return associatedObject; } }

        protected DependencyObject AssociatedObjectInternal { get { return associatedObject; } }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == associatedObject)
                return;
            if (associatedObject != null)
                throw new InvalidOperationException("Already attached to another object.");
            if (dependencyObject != null && !associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException("Cannot attach to an object of type " + dependencyObject.GetType().Name + ".");
            associatedObject = dependencyObject;
            if (dependencyObject != null)
                OnAttached();
        }

        public void Detach()
        {
            if (associatedObject != null)
                OnDetaching();
            associatedObject = null;
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior : AttachedObjectBase
    {
        protected Behavior(Type associatedType) : base(associatedType) { }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }

        protected T AssociatedObject { get { return (T)AssociatedObjectInternal; } }
    }

    public abstract class TriggerAction : AttachedObjectBase
    {
        protected TriggerAction(Type associatedType) : base(associatedType) { }

        /// <summary>
        /// This stub always calls Invoke; the real TriggerAction calls Invoke only while its
        /// IsEnabled is true, and the stub has no IsEnabled.
        /// </summary>
        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T)) { }

        protected T AssociatedObject { get { return (T)AssociatedObjectInternal; } }
    }

    /// <summary>The actions of one trigger; each is attached to the trigger's element.</summary>
    public class TriggerActionCollection : AttachedCollection<TriggerAction> { }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachedObjectBase
    {
        private readonly TriggerActionCollection actions = new TriggerActionCollection();

        protected TriggerBase(Type associatedType) : base(associatedType) { }

        public TriggerActionCollection Actions { get { return actions; } }

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in actions)
                action.CallInvoke(parameter);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            actions.Attach(AssociatedObjectInternal);
        }

        protected override void OnDetaching()
        {
            actions.Detach();
            base.OnDetaching();
        }
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected TriggerBase() : base(typeof(T)) { }

        protected T AssociatedObject { get { return (T)AssociatedObjectInternal; } }
    }

    /// <summary>A list of attached objects that follow the element the list is attached to.</summary>
    public class AttachedCollection<TItem> : Collection<TItem> where TItem : IAttachedObject
    {
        private DependencyObject owner;

        /// <summary>
        /// The stub replaces any earlier owner without complaint; the real collection throws when
        /// it is attached to a second object.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            owner = dependencyObject;
            foreach (TItem item in this)
                item.Attach(dependencyObject);
        }

        public void Detach()
        {
            foreach (TItem item in this)
                item.Detach();
            owner = null;
        }

        /// <summary>
        /// The stub accepts the same item twice; the real collection throws on a duplicate item.
        /// </summary>
        protected override void InsertItem(int index, TItem item)
        {
            base.InsertItem(index, item);
            if (owner != null)
                item.Attach(owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }
    }

    public sealed class BehaviorCollection : AttachedCollection<Behavior> { }

    public sealed class TriggerCollection : AttachedCollection<TriggerBase> { }

    /// <summary>The attached properties that hold an element's behaviors and triggers.</summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
                behaviors.Attach(obj);
            }
            return behaviors;
        }

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
                triggers.Attach(obj);
            }
            return triggers;
        }
    }
}
