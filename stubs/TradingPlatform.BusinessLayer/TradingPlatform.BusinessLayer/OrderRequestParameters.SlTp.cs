// Stand-in for the trading platform's API: the stop loss and take profit that an order request carries (the first of
// its tiers unless set).
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderRequestParameters
    {
        private SlTpHolder stopLoss;
        private SlTpHolder takeProfit;

        /// <summary>The stop loss set, else the first of the request's stop-loss tiers.</summary>
        public SlTpHolder StopLoss { get => this.stopLoss ?? this.StopLossItems?.FirstOrDefault(); set => this.stopLoss = value; }

        /// <summary>The take profit set, else the first of the request's take-profit tiers.</summary>
        public SlTpHolder TakeProfit { get => this.takeProfit ?? this.TakeProfitItems?.FirstOrDefault(); set => this.takeProfit = value; }
    }
}
