// Stand-in for the trading platform's API: the editor of one setting in a settings view (its element id is the
// setting's name). Its label is the setting's text, its value element shows the setting's value; the user's change (or
// each input, for a setting that applies on each input) is parsed to the value's type and set on the setting, or kept
// pending until it is applied when the setting asks for confirmation. A symbol setting takes the symbol of the name typed,
// a period setting a period as it is shown ("5 Minute").
using System;
using System.Globalization;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemViewController : TemplateViewController
    {
        private int width;

        public SettingItemViewController(IHtmlBindable bindedObject, SettingItem settingItem, string containerClass = null, string parentId = null)
            : base(bindedObject, containerClass ?? settingItem.GetType().Name, parentId)
        {
            this.SettingItem = settingItem;
            this.ElementId = this.VisibilityElementId = settingItem.Name;
        }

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

        private bool AppliesOnEachInput => this.SettingItem is SettingItemString { ApplyOnEachInput: true } or SettingItemDateTime { ApplyOnEachInput: true };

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
            // The editor binds to its setting (an editor of a module's own setting binds the setting's properties).
            this.BindingContext ??= this.SettingItem;
            base.OnPopulate();
            this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetText, this.SettingItem.Text);
            this.WriteValue();
        }

        protected override void SubscribeEvents()
        {
            this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserInput, true);
            if (this.AppliesOnEachInput)
                this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Input, this.OnUserInput, true);
        }

        protected override void UnsubscribeEvents()
        {
            this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserInput);
            this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Input, this.OnUserInput);
        }

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        protected void WriteValue() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, this.Format(this.HasPendingValue ? this.PendingValue : this.SettingItem.Value));

        protected virtual string Format(object value) => value is SelectItem select ? select.Text : Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>The user's text as a value of the item's type (a picked item of a selector by its text or value).</summary>
        protected virtual bool TryParse(string text, out object value)
        {
            value = null;
            object current = this.SettingItem.Value;
            if (this.SettingItem is SettingItemSelectorLocalized { Items: not null } localized)
                value = localized.Items.FirstOrDefault(i => Convert.ToString(i.Value, CultureInfo.InvariantCulture) == text || i.Text == text);
            else if (this.SettingItem is SettingItemSelector { Items: not null } selector)
                value = selector.Items.FirstOrDefault(i => i == text);
            else if (this.SettingItem is SettingItemSymbol)
                value = Core.Instance.Symbols.FirstOrDefault(s => s.Name == text || s.Id == text);
            else if (current is DateTime)
                value = DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date) ? date : null;
            else if (current is Enum)
                value = Enum.TryParse(current.GetType(), text, true, out object parsed) ? parsed : null;
            else if (current is Period)
                // a period as it is shown: its multiplier and its unit ("5 Minute")
                value = text.Split(' ') is [var multiplier, var unit] && int.TryParse(multiplier, out int count) && Enum.TryParse(unit, true, out BasePeriod basePeriod) ? new Period(basePeriod, count) : null;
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
            this.SettingItem.ValueChangingReason = SettingItemValueChangingReason.UserInput;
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
