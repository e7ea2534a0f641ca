// Stand-in for the trading platform's API: the date and time picker of a plug-in's HTML view. It shows its date in its
// format; the user's input (a date and time, or an empty text) sets it, kept between MinDate and MaxDate.
using System;
using System.Globalization;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController
{
    public partial class DateTimeViewController : ViewController
    {
        private DateTime? selectedDate;
        private string label;

        public DateTimeViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public DateTime MinDate { get; set; } = DateTime.MinValue;

        public DateTime MaxDate { get; set; } = DateTime.MaxValue;

        public DatePickerFormat Format { get; set; }

        public DateTime? SelectedDate
        {
            get => this.selectedDate;
            set
            {
                if (value.HasValue)
                    value = value.Value < this.MinDate ? this.MinDate : value.Value > this.MaxDate ? this.MaxDate : value.Value;
                if (!this.SetValue(ref this.selectedDate, value))
                    return;
                this.WriteValue();
                this.OnValueChanged();
            }
        }

        public string Label
        {
            get => this.label;
            set
            {
                if (this.SetValue(ref this.label, value))
                    this.BindedObject.UpdateHtml(this.LabelId, HtmlAction.SetInnerHtml, value);
            }
        }

        private string Pattern => this.Format switch
        {
            DatePickerFormat.HHmm => "HH:mm",
            DatePickerFormat.yyyy_MM_dd => "yyyy-MM-dd",
            DatePickerFormat.DateAndTimeWithoutDropDown => "yyyy-MM-dd HH:mm",
            _ => "yyyy-MM-dd HH:mm:ss",
        };

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.WriteValue();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        private void WriteValue() =>
            this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValue, this.selectedDate?.ToString(this.Pattern, CultureInfo.InvariantCulture) ?? string.Empty);

        /// <summary>A time alone (HH:mm) keeps the date part of the current value.</summary>
        private void OnUserChange(string elementId, object args)
        {
            if (!this.Enabled)
                return;
            string text = args?.ToString();
            if (string.IsNullOrWhiteSpace(text))
                this.SelectedDate = null;
            else if (this.Format == DatePickerFormat.HHmm && TimeSpan.TryParseExact(text, @"hh\:mm", CultureInfo.InvariantCulture, out var time))
                this.SelectedDate = (this.selectedDate ?? DateTime.MinValue).Date + time;
            else if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                this.SelectedDate = date;
            else
                this.WriteValue();
        }
    }
}
