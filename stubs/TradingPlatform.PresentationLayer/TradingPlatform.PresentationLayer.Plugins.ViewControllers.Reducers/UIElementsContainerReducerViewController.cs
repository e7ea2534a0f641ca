// Stand-in for the trading platform's API: the container of an order entry's elements, which the platform shrinks to
// the window; it keeps the trading-lock state and text it is bound to and writes them to its element on the timer.
using TradingPlatform.BusinessLayer.DataBinding;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.Reducers
{
    public partial class UIElementsContainerReducerViewController : ViewController
    {
        private const string ContainerId = "elements_container";

        public UIElementsContainerReducerViewController(IHtmlBindable bindedObject)
            : base(bindedObject, ContainerId)
        {
        }

        [Bindable("isTradingLocked")]
        public bool IsTradingLocked { get; set; }

        [Bindable("tradingLockedText")]
        public string LockTradingText { get; set; }

        public void OnTimerTick()
        {
            this.BindedObject.UpdateHtml(this.ElementId, this.IsTradingLocked ? HtmlAction.AddClass : HtmlAction.RemoveClass, "locked");
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetTooltip, this.IsTradingLocked ? this.LockTradingText : string.Empty);
        }
    }
}
