// Stand-in for System.Windows.Interactivity (Blend SDK): Behavior, Behavior<T>, BehaviorCollection and
// Interaction.Behaviors, the part the behaviours under Controls/*/Behaviors use.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace System.Windows.Interactivity
{
    /// <summary>An object attached to an element; a Freezable, so bindings in XAML reach its properties.</summary>
    public abstract class Behavior : Freezable
    {
        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject obj)
        {
            AssociatedObject = obj;
            OnAttached();
        }

        internal void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        /// <summary>Called after the behaviour is attached; AssociatedObject is set.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before the behaviour is detached; AssociatedObject is still set.</summary>
        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>The behaviours of one element: those added are attached to it, those removed are detached.</summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly List<Behavior> attached = new List<Behavior>();
        private DependencyObject owner;

        internal BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) => Sync();
        }

        internal void Attach(DependencyObject obj)
        {
            owner = obj;
            Sync();
        }

        internal void Detach()
        {
            owner = null;
            Sync();
        }

        private void Sync()
        {
            var now = owner == null ? new List<Behavior>() : this.ToList();
            foreach (var b in attached.Except(now).ToList())
            {
                b.Detach();
                attached.Remove(b);
            }
            foreach (var b in now.Except(attached).ToList())
            {
                b.Attach(owner);
                attached.Add(b);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    public static class Interaction
    {
        // Registered under another name so that XAML adds to the collection through GetBehaviors
        // instead of setting the property.
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null, OnBehaviorsChanged));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var c = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (c == null)
            {
                c = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, c);
            }
            return c;
        }

        private static void OnBehaviorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (e.OldValue as BehaviorCollection)?.Detach();
            (e.NewValue as BehaviorCollection)?.Attach(d);
        }
    }
}
