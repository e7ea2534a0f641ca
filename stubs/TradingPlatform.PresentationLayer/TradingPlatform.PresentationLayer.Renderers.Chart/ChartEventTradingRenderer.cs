// Stand-in for the trading platform's API: the chart's event trading (orders on the option strikes of the symbol) and whether it has the strikes.
using System;
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartEventTradingRenderer : ChartBaseRenderer
    {
        private ChartEventTradingRendererStrikesAvailabilityState strikesAvailabilityState;

        public event Action StrikesAvailabilityStateChanged;

        public double OrderQuantity { get; set; } = 1;

        public ChartEventTradingRendererStrikesAvailabilityState StrikesAvailabilityState
        {
            get => this.strikesAvailabilityState;
            set
            {
                if (this.strikesAvailabilityState == value)
                    return;
                this.strikesAvailabilityState = value;
                this.StrikesAvailabilityStateChanged?.Invoke();
            }
        }
    }
}
