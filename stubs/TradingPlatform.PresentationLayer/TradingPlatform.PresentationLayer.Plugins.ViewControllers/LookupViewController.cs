// Stand-in for the trading platform's API: the base of the lookup controls of a plug-in's HTML view. The user types or
// picks an item; its value element reports the item's id or name, which is looked up among the items that the control
// offers; a text that no offered item has isn't taken.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public abstract partial class LookupViewController<T> : ViewController
        where T : class
    {
        private T selected;

        protected LookupViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        protected T Selected
        {
            get => this.selected;
            set
            {
                if (!this.SetValue(ref this.selected, value))
                    return;
                this.WriteValue();
                this.OnValueChanged();
            }
        }

        protected abstract IEnumerable<T> Offered { get; }

        /// <summary>Whether an empty text clears the pick.</summary>
        protected virtual bool ClearedByEmptyText => true;

        protected abstract string IdOf(T item);

        protected abstract string NameOf(T item);

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.WriteValue();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        private void WriteValue() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, this.selected == null ? null : this.NameOf(this.selected));

        private void OnUserChange(string elementId, object args)
        {
            if (!this.Enabled)
                return;
            string text = args?.ToString();
            if (string.IsNullOrEmpty(text))
            {
                if (this.ClearedByEmptyText)
                    this.Selected = null;
                return;
            }
            var offered = this.Offered.ToList();
            var item = offered.FirstOrDefault(i => this.IdOf(i) == text)
                ?? offered.FirstOrDefault(i => string.Equals(this.NameOf(i), text, StringComparison.OrdinalIgnoreCase));
            if (item != null)
                this.Selected = item;
            else
                this.WriteValue();
        }
    }
}
