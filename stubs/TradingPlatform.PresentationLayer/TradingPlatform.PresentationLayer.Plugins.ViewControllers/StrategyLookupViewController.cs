// Stand-in for the trading platform's API: the strategy lookup control of a plug-in's HTML view. The user types or
// picks a strategy; its value element reports the strategy's key or name, which is looked up among the strategies
// that the platform loaded.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class StrategyLookupViewController : ViewController
    {
        private StrategyInfo selectedScriptInfo;

        public StrategyLookupViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public StrategyInfo SelectedScriptInfo
        {
            get => this.selectedScriptInfo;
            set
            {
                if (!this.SetValue(ref this.selectedScriptInfo, value))
                    return;
                this.WriteValue();
                this.OnValueChanged();
            }
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.WriteValue();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange);

        protected override void UpdateEnability() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetDisabled, !this.Enabled);

        private void WriteValue() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetValueString, this.selectedScriptInfo?.Name);

        /// <summary>The user's pick: an empty text clears the lookup; a name that no loaded strategy has isn't taken.</summary>
        private void OnUserChange(string elementId, object args)
        {
            if (!this.Enabled)
                return;
            string text = args?.ToString();
            if (string.IsNullOrEmpty(text))
            {
                this.SelectedScriptInfo = null;
                return;
            }
            var strategies = Core.Instance.Strategies.All;
            var info = strategies.FirstOrDefault(s => s.Key.ToString() == text)
                ?? strategies.FirstOrDefault(s => string.Equals(s.Name, text, StringComparison.OrdinalIgnoreCase));
            if (info != null)
                this.SelectedScriptInfo = info;
            else
                this.WriteValue();
        }
    }
}
