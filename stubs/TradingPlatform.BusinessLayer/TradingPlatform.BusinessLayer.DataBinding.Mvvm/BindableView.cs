// Stand-in for the trading platform's API: a view bound to a view model (its binding context). Setting the context
// drops the old bindings and calls BindContext, where the view binds its controllers' properties to the context's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer.DataBinding.Mvvm
{
    public partial class BindableView : IDisposable
    {
        private readonly List<Binding> bindings = new List<Binding>();
        private readonly object owner;
        private readonly Action bindContext;
        private IBindableEntity bindingContext;

        protected BindableView()
        {
            this.owner = this;
            this.bindContext = this.BindContext;
        }

        /// <summary>The bindings of another object that binds like a view (a view controller): it is the target of
        /// the one-name bindings, and its own BindContext runs when the context is set.</summary>
        public BindableView(object owner, Action bindContext)
        {
            this.owner = owner;
            this.bindContext = bindContext;
        }

        public IBindableEntity BindingContext
        {
            get => this.bindingContext;
            set
            {
                if (ReferenceEquals(this.bindingContext, value))
                    return;
                this.UnbindAll();
                this.bindingContext = value;
                if (value != null)
                    this.bindContext();
            }
        }

        protected virtual void BindContext()
        {
        }

        /// <summary>Binds the owner's property of that name to the context's.</summary>
        public Binding Bind(string path) => this.Bind(this.owner, path, path);

        public Binding Bind(object target, string targetName, string sourcePath = null)
        {
            var binding = new Binding(target, targetName, sourcePath);
            binding.Attach(this.bindingContext);
            this.bindings.Add(binding);
            return binding;
        }

        /// <summary>Drops the bindings of that target.</summary>
        public void Unbind(object target)
        {
            foreach (var binding in this.bindings.Where(b => ReferenceEquals(b.Target, target)).ToList())
            {
                binding.Detach();
                this.bindings.Remove(binding);
            }
        }

        /// <summary>A target's value changed (the user edited it): its bindings write it back to the context.</summary>
        public void OnTargetChanged(object target)
        {
            foreach (var binding in this.bindings.Where(b => ReferenceEquals(b.Target, target)).ToList())
                binding.OnTargetChanged();
        }

        private void UnbindAll()
        {
            foreach (var binding in this.bindings)
                binding.Detach();
            this.bindings.Clear();
        }

        public virtual void Dispose() => this.UnbindAll();
    }
}
