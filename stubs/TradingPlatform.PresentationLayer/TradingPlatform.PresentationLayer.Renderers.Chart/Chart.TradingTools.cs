// Stand-in for the trading platform's API: what the chart's trading tools ask of it: whether it has bars, is loading, the keys held, and the notice
// that a history load finished (then its trading tools take its symbol and account).
using System;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart : IModifierKeys
    {
        public bool HasCorrectData => this.MainCashItemSeries?.Count > 0;

        public bool LoadingNow { get; set; }

        public IModifierKeys ModifierKeys => this;

        NativeModifierKeys IModifierKeys.ModifierKeys => this.HeldModifierKeys;

        /// <summary>The modifier keys held (set by the host's key handling).</summary>
        public NativeModifierKeys HeldModifierKeys { get; set; }

        public bool ActionWasContinuedByPressedCTRL { get; set; }

        public event Action<CashItem, bool> LoadHistoryNewFinished;

        /// <summary>After a history load: the trading tools take the chart's symbol and account (when changed), and the load is told.</summary>
        private void UpdateTradingTools()
        {
            var renderer = this.TerceraChartTradingToolsRenderer;
            if (renderer.CurrentSymbol != this.Model.Symbol)
                renderer.CurrentSymbol = this.Model.Symbol;
            if (renderer.CurrentAccount != this.Model.Account)
                renderer.CurrentAccount = this.Model.Account;
            this.LoadHistoryNewFinished?.Invoke(this.MainCashItemSeries.CashItem, true);
        }
    }
}
