// Stand-in for the trading platform's API: the strategy lookup control of a plug-in's HTML view: it offers the strategies
// that the platform loaded, found by their key or name; an empty text clears it.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class StrategyLookupViewController : LookupViewController<StrategyInfo>
    {
        public StrategyLookupViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public StrategyInfo SelectedScriptInfo
        {
            get => this.Selected;
            set => this.Selected = value;
        }

        protected override IEnumerable<StrategyInfo> Offered => Core.Instance.Strategies.All;

        protected override string IdOf(StrategyInfo item) => item.Key.ToString();

        protected override string NameOf(StrategyInfo item) => item.Name;
    }
}
