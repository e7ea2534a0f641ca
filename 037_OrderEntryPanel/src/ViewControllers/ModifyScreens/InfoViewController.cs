/*
 * Shows a label and a value with a colour class in an info template, writing each change straight
 * into the bound HTML. The label comes from localizing the text given at construction. Value and
 * colour target the same value element; a colour change removes the previous class before adding
 * the new one. Initialization resets the value to empty.
 */
using OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewControllers.ModifyScreens
{
    public class InfoViewController : TemplateViewController
    {
        public const string COLOR_RED = "redColor";
        public const string COLOR_GREEN = "greenColor";
        public const string COLOR_BLUE = "blueColor";

        private string _label;
        private string _value;
        private string _color;
        private readonly string _labelText;

        /// <summary>
        /// Label is not bindable and is set only by Localize; it writes the HTML only when the text
        /// actually differs.
        /// </summary>
        public string Label
        {
            get => _label;
            set
            {
                if (_label == value)
                    return;

                _label = value;
                BindedObject.UpdateHtml(LabelId, HtmlAction.InnerHtml, _label);
            }
        }

        [Bindable("value")]
        public string Value
        {
            get => _value;
            set
            {
                if (!SetValue(ref _value, value))
                    return;

                BindedObject.UpdateHtml(ValueId, HtmlAction.InnerHtml, _value);
            }
        }

        [Bindable("color")]
        public string Color
        {
            get => _color;
            set
            {
                // The old class is captured before SetValue overwrites the field, so it can be
                // removed from the element before the new class is added.
                var prevColor = _color;
                if (!SetValue(ref _color, value))
                    return;

                BindedObject.UpdateHtml(ValueId, HtmlAction.RemoveClass, prevColor);
                BindedObject.UpdateHtml(ValueId, HtmlAction.AddClass, _color);
            }
        }

        public InfoViewController(IHtmlBindable bindedObject, string labelText)
            : base(bindedObject, Properties.Resources.InfoTemplateId)
        {
            _labelText = labelText;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Value starts null, so assigning an empty string counts as a change and clears
            // whatever the template's value element held.
            Value = string.Empty;
        }

        public override void Localize()
        {
            // The label is set before base.Localize so the base class runs after this controller's
            // own text is in place.
            Label = loc._(_labelText, realTime: Properties.Resources.RealTimeLocalizationFlag);

            base.Localize();
        }
    }
}
