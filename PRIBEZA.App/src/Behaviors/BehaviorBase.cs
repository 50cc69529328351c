using System;
using Xamarin.Forms;

namespace PRIBEZA.App.Behaviors
{
/// <summary>
    /// Represents the base class for behaviors.
    /// </summary>
    /// <typeparam name="T">The type of the element to who to attach the behaviors.</typeparam>
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
         {
        /// <summary>
        /// Gets an instance of the BindableObject the behavior is attached to.
        /// </summary>
        public T AssociatedObject { get; private set; }

        /// <summary>Called when a behavior is attached to a bindable object.</summary>
        /// <param name="bindable">The attached bindable object.</param>
        protected override void OnAttachedTo(T bindable)
        {
            // Let the base class attach before recording the element.
            base.OnAttachedTo(bindable);
            this.AssociatedObject = bindable;
            // Copy the context only when the element already has one. The handler below picks up
            // any later assignment.
            if (bindable.BindingContext != null) this.BindingContext = bindable.BindingContext;
            // Must be unsubscribed in OnDetachingFrom, or the element keeps a reference to this
            // behavior.
            bindable.BindingContextChanged += this.OnBindingContextChanged;
        }

        /// <summary>Called when a behavior is detached from a bindable object.</summary>
        /// <param name="bindable">The attached bindable object.</param>
        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            // Unsubscribe before AssociatedObject is cleared, because the handler reads it.
            bindable.BindingContextChanged -= this.OnBindingContextChanged;
            this.AssociatedObject = default(T);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            this.OnBindingContextChanged();
        }

        /// <summary>Performs the binding context change action.</summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Assumes the behavior is attached. AssociatedObject is cleared on detach.
            this.BindingContext = this.AssociatedObject.BindingContext;
        }
    }
}
