// Stand-in for the trading platform's API: the editor of one setting in a settings view. It shows the setting's text
// and value; the user's change (or each input, for a setting that applies on each input) sets the setting's value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemViewController : ViewController
    {
        public SettingItemViewController(IHtmlBindable bindedObject, SettingItem settingItem, string containerClass = null, string parentId = null)
            : base(bindedObject, settingItem.Name)
        {
            this.SettingItem = settingItem;
            this.ParentId = parentId;
        }

        public SettingItem SettingItem { get; }

        /// <summary>The element that the editor's template is inserted into.</summary>
        protected string ParentId { get; }

        private bool AppliesOnEachInput => this.SettingItem is SettingItemString { ApplyOnEachInput: true } or SettingItemDateTime { ApplyOnEachInput: true };

        protected override void OnInitialize()
        {
            this.BindedObject.InsertTemplate(this.SettingItem.GetType().Name, this.ElementId, this.ParentId, HtmlInsertPosition.BeforeEnd);
            base.OnInitialize();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetText, this.SettingItem.Text);
            this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, this.SettingItem.Value is SelectItem item ? item.Text : this.SettingItem.Value);
        }

        protected override void SubscribeEvents()
        {
            this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnInput);
            if (this.AppliesOnEachInput)
                this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Input, this.OnInput);
        }

        protected override void UnsubscribeEvents()
        {
            this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnInput);
            this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Input, this.OnInput);
        }

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, (!this.Enabled).ToString());

        private void OnInput(string elementId, object args)
        {
            this.SettingItem.Value = this.ToValue(Convert.ToString(args, CultureInfo.InvariantCulture));
            this.OnValueChanged();
        }

        /// <summary>The setting's value for what the page sends: the picked item of a selector (by its value or text), or
        /// the text in the type of the setting's value.</summary>
        protected virtual object ToValue(string text)
        {
            var items = (this.SettingItem as SettingItemSelector)?.Items ?? (this.SettingItem as SettingItemSelectorLocalized)?.Items;
            if (items != null)
                return items.FirstOrDefault(i => Convert.ToString(i.Value, CultureInfo.InvariantCulture) == text || i.Text == text) ?? (object)text;
            return this.SettingItem.Value switch
            {
                DateTime => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                IConvertible and not string => Convert.ChangeType(text, this.SettingItem.Value.GetType(), CultureInfo.InvariantCulture),
                _ => text,
            };
        }
    }
}
