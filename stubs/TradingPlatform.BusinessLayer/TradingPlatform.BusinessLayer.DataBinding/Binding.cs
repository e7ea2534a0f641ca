// Stand-in for the trading platform's API: one binding of a target's property to a property of the binding context,
// both named by their [Bindable] name or property name (case aside). A change of the source (PropertyChanged under either
// name) is written to the target through the converter (told the type of the value it converts, as the modules'
// converters read it); a collection source also hands each added item to the items
// factory and each removed one to the remove callback (without a factory, a change of the collection writes it again); a target that tells of its value's change (its ValueChanged, and
// a bindable target's PropertyChanged of the bound property) is written back. A number bound to a number of another
// type (a double to a decimal box) is converted.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace TradingPlatform.BusinessLayer.DataBinding
{
    public partial class Binding
    {
        private readonly object target;
        private readonly string targetName;
        private IBindingValueConverter converter;
        private Func<object, object> itemsFactory;
        private Action<object> removeItemCallback;
        private IBindableEntity source;
        private INotifyCollectionChanged collection;
        private bool applying;

        public Binding(object target, string targetName, string sourcePath)
        {
            this.target = target;
            this.targetName = targetName;
            this.SourcePath = sourcePath ?? targetName;
            var valueChanged = target?.GetType().GetEvent("ValueChanged");
            if (valueChanged != null && valueChanged.EventHandlerType.GetMethod("Invoke").GetParameters().Length == 1)
                valueChanged.AddEventHandler(target, Delegate.CreateDelegate(valueChanged.EventHandlerType, this, typeof(Binding).GetMethod(nameof(OnTargetValueChanged), BindingFlags.Instance | BindingFlags.NonPublic)));
            if (target is IBindableEntity bindableTarget)
                bindableTarget.PropertyChanged += (_, e) => { if (Matches(Find(this.target, this.targetName), e.PropertyName)) this.OnTargetChanged(); };
        }

        private void OnTargetValueChanged(object sender) => this.OnTargetChanged();

        public object Target => this.target;

        public string SourcePath { get; }

        public Binding WithConvertor(IBindingValueConverter converter)
        {
            this.converter = converter;
            return this;
        }

        public Binding WithItemsFactory(Func<object, object> factory)
        {
            this.itemsFactory = factory;
            return this;
        }

        public Binding WithRemoveItemCallback(Action<object> callback)
        {
            this.removeItemCallback = callback;
            return this;
        }

        /// <summary>Writes the source's current value to the target now.</summary>
        public Binding ApplyValue()
        {
            if (this.source != null)
                this.Apply();
            return this;
        }

        internal void Attach(IBindableEntity source)
        {
            this.Detach();
            this.source = source;
            if (source != null)
                source.PropertyChanged += this.OnSourceChanged;
        }

        internal void Detach()
        {
            if (this.source != null)
                this.source.PropertyChanged -= this.OnSourceChanged;
            this.Watch(null);
            this.source = null;
        }

        /// <summary>What the target tells when its value changed (a user's edit): written back to the source.</summary>
        public void OnTargetChanged()
        {
            var sourceProperty = Find(this.source, this.SourcePath);
            var targetProperty = Find(this.target, this.targetName);
            if (this.applying || sourceProperty == null || targetProperty == null || !sourceProperty.CanWrite)
                return;
            object value = targetProperty.GetValue(this.target);
            if (this.converter != null && !this.converter.TryConvert(value, targetProperty.PropertyType, this.source, out value))
                return;
            value = ToNumber(value, sourceProperty.PropertyType);
            if (value == null || sourceProperty.PropertyType.IsInstanceOfType(value))
                sourceProperty.SetValue(this.source, value);
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            var property = Find(this.source, this.SourcePath);
            if (e.PropertyName == null || Matches(property, e.PropertyName) || string.Equals(e.PropertyName, this.SourcePath, StringComparison.OrdinalIgnoreCase))
                this.Apply();
        }

        private void Apply()
        {
            var sourceProperty = Find(this.source, this.SourcePath);
            var targetProperty = Find(this.target, this.targetName);
            if (sourceProperty == null || targetProperty == null || !targetProperty.CanWrite || !this.PassesPredicate())
                return;
            object value = sourceProperty.GetValue(this.source);
            this.Watch(value as INotifyCollectionChanged);
            if (this.converter != null)
            {
                if (!this.converter.TryConvert(value, sourceProperty.PropertyType, this.source, out value))
                    return;
            }
            else if (this.itemsFactory != null && value is IEnumerable items && targetProperty.PropertyType.IsAssignableFrom(typeof(System.Collections.Generic.List<object>)) == false)
                value = items.Cast<object>().Select(this.itemsFactory).ToList();
            value = ToNumber(value, targetProperty.PropertyType);
            if (value != null && !targetProperty.PropertyType.IsInstanceOfType(value))
                return;
            this.applying = true;
            try
            {
                targetProperty.SetValue(this.target, value);
                this.applyCallback?.Invoke();
            }
            finally
            {
                this.applying = false;
            }
        }

        private void Watch(INotifyCollectionChanged items)
        {
            if (this.collection != null)
                this.collection.CollectionChanged -= this.OnItemsChanged;
            this.collection = items;
            if (items != null)
                items.CollectionChanged += this.OnItemsChanged;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.itemsFactory == null)
            {
                this.Apply();
                return;
            }
            if (Find(this.target, this.targetName)?.GetValue(this.target) is not IList list)
                return;
            if (e.Action == NotifyCollectionChangedAction.Reset && this.clearItemsCallback != null)
            {
                this.clearItemsCallback();
                list.Clear();
                return;
            }
            if (e.OldItems != null && e.Action is NotifyCollectionChangedAction.Remove or NotifyCollectionChangedAction.Replace)
            {
                for (int i = e.OldItems.Count - 1; i >= 0; i--)
                {
                    int index = e.OldStartingIndex + i;
                    if (index < 0 || index >= list.Count)
                        continue;
                    object removed = list[index];
                    list.RemoveAt(index);
                    this.removeItemCallback?.Invoke(removed);
                }
            }
            if (e.NewItems != null && e.Action is NotifyCollectionChangedAction.Add or NotifyCollectionChangedAction.Replace)
            {
                int index = e.NewStartingIndex < 0 ? list.Count : Math.Min(e.NewStartingIndex, list.Count);
                foreach (object item in e.NewItems)
                    list.Insert(index++, this.itemsFactory(item));
            }
        }

        /// <summary>The property of the object named by its [Bindable] name or its own name, case aside.</summary>
        public static PropertyInfo Find(object owner, string name)
        {
            if (owner == null || name == null)
                return null;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var properties = type.GetProperties(flags | BindingFlags.DeclaredOnly);
                var found = properties.FirstOrDefault(p => string.Equals(p.GetCustomAttribute<BindableAttribute>()?.Name, name, StringComparison.OrdinalIgnoreCase))
                    ?? properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static bool Matches(PropertyInfo property, string name) => property != null &&
            (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(property.GetCustomAttribute<BindableAttribute>()?.Name, name, StringComparison.OrdinalIgnoreCase));
    }
}
