// Stand-in for the trading platform's API: a colour picker bound to an element of the HTML view; the user's choice
// arrives as the element's change event with the colour's HTML text.
using System.Drawing;
using TradingPlatform.BusinessLayer.DataBinding;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ColorPickerViewController : ViewController
    {
        private Color color;

        public ColorPickerViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        [Bindable("color")]
        public Color Color
        {
            get => this.color;
            set
            {
                if (!this.SetValue(ref this.color, value))
                    return;
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, ColorTranslator.ToHtml(value));
                this.OnValueChanged();
            }
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, "change", this.OnChange);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, "change", this.OnChange);

        private void OnChange(string elementId, object value)
        {
            if (value is string html && html.Length > 0)
                this.Color = ColorTranslator.FromHtml(html);
        }
    }
}
