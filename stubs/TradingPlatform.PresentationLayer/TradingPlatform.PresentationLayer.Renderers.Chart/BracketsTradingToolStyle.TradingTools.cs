// Stand-in for the trading platform's API: the style of the orders' and positions' brackets: one trading-tool style for
// the stop loss, one for the take profit, whose settings it shows together.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class BracketsTradingToolStyle
    {
        public TradingToolBaseStyle StopLoss { get; } = new TradingToolBaseStyle(nameof(StopLoss));

        public TradingToolBaseStyle TakeProfit { get; } = new TradingToolBaseStyle(nameof(TakeProfit));

        public IList<SettingItem> Settings
        {
            get => this.StopLoss.Settings.Concat(this.TakeProfit.Settings).ToList();
            set
            {
                this.StopLoss.Settings = value;
                this.TakeProfit.Settings = value;
            }
        }

        public void OnThemeChanged()
        {
            this.StopLoss.OnThemeChanged();
            this.TakeProfit.OnThemeChanged();
        }
    }
}
