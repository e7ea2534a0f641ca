// Stand-in for the trading platform's API: the view of one setting item in a plug-in's HTML view: its label is the
// item's text, its value element shows the item's value; the user's input is parsed to the value's type and set on the
// item, or kept pending until it is applied when the item asks for confirmation.
using System;
using System.Globalization;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemViewController : TemplateViewController
    {
        private int width;

        public SettingItemViewController(IHtmlBindable bindedObject, SettingItem settingItem, string templateName, string parentId = null)
            : base(bindedObject, templateName, parentId) => this.SettingItem = settingItem;

        public SettingItem SettingItem { get; }

        public virtual int Width
        {
            get => this.width;
            set
            {
                if (this.SetValue(ref this.width, value))
                    this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetStyle, "width:" + value + "px");
            }
        }

        /// <summary>The user's value that waits to be applied (items that ask for confirmation).</summary>
        public object PendingValue { get; private set; }

        public bool HasPendingValue { get; private set; }

        /// <summary>Raised when a value starts or stops waiting to be applied.</summary>
        public event Action<SettingItemViewController> PendingValueChanged;

        public override void Localize()
        {
            base.Localize();
            this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetInnerHtml, this.SettingItem.Text ?? this.SettingItem.Name);
        }

        public void ApplyPendingValue()
        {
            if (!this.HasPendingValue)
                return;
            this.SettingItem.Value = this.PendingValue;
            this.ClearPending();
        }

        public void CancelPendingValue()
        {
            if (!this.HasPendingValue)
                return;
            this.ClearPending();
            this.WriteValue();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.WriteValue();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserInput, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserInput);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        protected void WriteValue() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValue, this.Format(this.HasPendingValue ? this.PendingValue : this.SettingItem.Value));

        protected virtual string Format(object value) => value is SelectItem select ? select.Text : Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>The user's text as a value of the item's type (a picked item of a selector by its text or value).</summary>
        protected virtual bool TryParse(string text, out object value)
        {
            value = null;
            object current = this.SettingItem.Value;
            if (this.SettingItem is SettingItemSelectorLocalized selector)
                value = selector.Items?.FirstOrDefault(i => i.Text == text || Convert.ToString(i.Value, CultureInfo.InvariantCulture) == text);
            else if (current is Enum)
                value = Enum.TryParse(current.GetType(), text, true, out object parsed) ? parsed : null;
            else if (current is IConvertible and not string)
            {
                try { value = Convert.ChangeType(text, current.GetType(), CultureInfo.InvariantCulture); }
                catch (FormatException) { }
                catch (OverflowException) { }
            }
            else if (current is null or string)
                value = text;
            return value != null;
        }

        private void OnUserInput(string elementId, object args)
        {
            if (!this.Enabled || !this.TryParse(args?.ToString() ?? string.Empty, out object value))
            {
                this.WriteValue();
                return;
            }
            if (this.SettingItem.NeedsConfirmation)
            {
                this.PendingValue = value;
                this.HasPendingValue = !Equals(value, this.SettingItem.Value);
                this.PendingValueChanged?.Invoke(this);
                return;
            }
            this.SettingItem.Value = value;
            this.WriteValue();
            this.OnValueChanged();
        }

        private void ClearPending()
        {
            this.PendingValue = null;
            this.HasPendingValue = false;
            this.PendingValueChanged?.Invoke(this);
        }
    }
}
