/*
 * Shows one price-action pattern as a row in an HTML-bound view, with a name label, a parameters
 * label, a settings button and a remove button. Each child is bound to an element id made by
 * appending a suffix to this row's own id. Lifecycle calls are passed on to the four children in
 * the same order, so initializing, populating, enabling and disposing stay in step. Clicks, plus a
 * DOM event on the row element, are turned into the two public events, which carry this row so the
 * owner can find the pattern it wraps.
 */
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace PriceActionPlugin.Controllers.PatternViewControler
{
    public class PatternViewController : TemplateViewController
    {
        private LabelViewController label;
        private LabelViewController parameters;
        private ButtonViewController buttonSettings;
        private ButtonViewController button;
        private AbstractPattern _pattern;
        /// <summary>
        /// Set only in the constructor, so a row never changes pattern and listeners can map a row
        /// back to its pattern.
        /// </summary>
        public AbstractPattern pattern
        {
            get { return _pattern; }
            private set
            {
                _pattern = value;
            }
        }
        public PatternViewController(IHtmlBindable bindedObject, AbstractPattern pattern): base(bindedObject, b.m.쓓(), b.m.쓫())
        {
            this.label = new LabelViewController(BindedObject, ElementId + b.m.쑼());
            this.parameters = new LabelViewController(BindedObject, ElementId + b.m.쒬());
            this.buttonSettings = new ButtonViewController(BindedObject, ElementId + b.m.쒨());
            this.button = new ButtonViewController(BindedObject, ElementId + b.m.쓱());
            // Empty handlers keep both events non-null, so the click and DOM handlers can raise
            // them without a null check.
            this.OnRemoveRequested += (PatternViewController arg1) => { };
            this.OnSettingsRequested += (arg1, arg2) => { };
            this.pattern = pattern;
        }
        public event Action<PatternViewController> OnRemoveRequested;
        public event Action<PatternViewController, Rectangle> OnSettingsRequested;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            label.Initialize();
            parameters.Initialize();
            buttonSettings.Initialize();
            button.Initialize();
        }
        protected override void OnPopulate()
        {
            base.OnPopulate();

            label.Populate(); 
            parameters.Populate();
            buttonSettings.Populate();
            button.Populate();

            // The label shows the pattern type's description. The parameters line joins period and
            // probability target with a fixed separator, e.g. period 14 and target 70 give 14,
            // then the separator, then 70.
            label.Text = pattern.PatternType.GetDescription();
            parameters.Text = pattern.period.ToString() + b.m.쓃() + pattern.ProbabilityTarget.ToString();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            buttonSettings.Click += ButtonSettingsOnClick;
            button.Click += ButtonOnClick;
            // The row element itself reports a DOM event, which is routed to OnElementEvent;
            // UnsubscribeEvents removes it with the same element id and event name.
            base.BindedObject.AddEventHandler(base.ElementId, b.m.쒡(), new JavaScriptHandler(OnElementEvent), true, b.m.쒢());
        }
        /// <summary>
        /// Listeners are told before the row's HTML children are cleared and the controller is
        /// disposed, so they still see a live row.
        /// </summary>
        void ButtonOnClick(object sender, EventArgs eventArgs)
        {
            OnRemoveRequested(this);
            BindedObject.UpdateHtml(ElementId, HtmlAction.removeChildren, string.Empty);
            this.Dispose();
        }
        private void ButtonSettingsOnClick(object sender, EventArgs ef)
        {
            OnSettingsRequested(this, ((ViewController)sender).Bounds);
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            buttonSettings.Click -= ButtonSettingsOnClick;
            button.Click -= ButtonOnClick;
            base.BindedObject.RemoveEventHandler(base.ElementId, b.m.쒡(), new JavaScriptHandler(OnElementEvent));
        }

        protected override void UpdateEnability()
        {
            base.UpdateEnability();
            buttonSettings.Enabled = base.Enabled;
            button.Enabled = base.Enabled;
        }

        public override void Dispose()
        {
            base.Dispose();
            label.Dispose();
            parameters.Dispose();
            buttonSettings.Dispose();
            button.Dispose();
        }
        /// <summary>
        /// Settings opened from the row element are anchored to the name label, not to a button:
        /// the label's bounds are shifted 14 pixels left, e.g. X 120 becomes 106.
        /// </summary>
        private void OnElementEvent(string eventName, object data)
        {
            Rectangle bounds = this.label.Bounds;
            bounds.X -= 14;
            this.OnSettingsRequested(this, bounds);
        }
    }
}
