// Stand-in for the trading platform's API: the base of the controllers that bind a value to an element of a plug-in's
// HTML view. Initialize adds the element's handlers, Populate writes the current state, Dispose removes the handlers.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController : IDisposable
    {
        private bool enabled = true;
        private bool visible = true;
        private bool subscribed;
        private bool populating;

        public ViewController(IHtmlBindable bindedObject, string elementId)
        {
            this.BindedObject = bindedObject;
            this.ElementId = elementId;
            this.VisibilityElementId = elementId;
            if (bindedObject is NativeBrowser browser)
                lock (browser.ViewControllers)
                    browser.ViewControllers.Add(this);
        }

        public IHtmlBindable BindedObject { get; }

        public string ElementId { get; protected set; }

        /// <summary>The element shown or hidden with <see cref="Visible"/>.</summary>
        public string VisibilityElementId { get; set; }

        protected string LabelId => this.ElementId + "_label";

        protected string ValueId => this.ElementId + "_value";

        public virtual string Tooltip { get; set; }

        public bool Enabled
        {
            get => this.enabled;
            set
            {
                if (this.SetValue(ref this.enabled, value))
                    this.UpdateEnability();
            }
        }

        public bool Visible
        {
            get => this.visible;
            set
            {
                if (this.SetValue(ref this.visible, value))
                    this.UpdateVisibility();
            }
        }

        public bool IsInitialized { get; private set; }

        public void AddClass(string cssClass) => this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.AddClass, cssClass);

        public void RemoveClass(string cssClass) => this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.RemoveClass, cssClass);

        public override string ToString() => $"{this.GetType().Name} #{this.ElementId}{(this.Enabled ? string.Empty : " disabled")}{(this.Visible ? string.Empty : " hidden")}";

        /// <summary>Raised when the controller's value changes, by the user or by code.</summary>
        public event ViewControllerValueChangedHandler ValueChanged;

        /// <summary>Initializes the controller, then adds its handlers (those of the children it made too).</summary>
        public void Initialize()
        {
            this.OnInitialize();
            if (!this.subscribed)
            {
                this.SubscribeEvents();
                this.subscribed = true;
            }
            this.IsInitialized = true;
        }

        /// <summary>Writes the current state; a populate that the controller's own state writing asks for again is
        /// the one already running.</summary>
        public void Populate()
        {
            if (this.populating)
                return;
            this.populating = true;
            try
            {
                this.OnPopulate();
            }
            finally
            {
                this.populating = false;
            }
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnPopulate()
        {
            this.UpdateEnability();
            this.UpdateVisibility();
        }

        protected virtual void SubscribeEvents()
        {
        }

        protected virtual void UnsubscribeEvents()
        {
        }

        protected virtual void UpdateEnability()
        {
        }

        protected virtual void UpdateVisibility() =>
            this.BindedObject.UpdateHtml(this.VisibilityElementId, this.visible ? HtmlAction.Show : HtmlAction.Hide);

        protected void OnValueChanged(ViewController sender = null) => this.ValueChanged?.Invoke(sender ?? this);

        /// <summary>Stores the value and tells of the property's change; false when it was equal already.</summary>
        protected bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        public virtual void Dispose()
        {
            if (this.BindedObject is NativeBrowser browser)
                lock (browser.ViewControllers)
                    browser.ViewControllers.Remove(this);
            if (!this.subscribed)
                return;
            this.UnsubscribeEvents();
            this.subscribed = false;
        }
    }
}
