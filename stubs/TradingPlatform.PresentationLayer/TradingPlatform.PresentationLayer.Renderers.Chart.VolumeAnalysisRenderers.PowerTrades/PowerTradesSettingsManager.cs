// Stand-in for the trading platform's API (042's manager of the same name is left out of the build): the chart's power
// trades settings that the chart panel and the market depth beside it read: how the power trades are shown, the depth of
// the market depth and its colours; each change is told to the listeners.
using System;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades
{
    public partial class PowerTradesSettingsManager : IMarketDepthPanelSettingsSet
    {
        private PowerTradesViewMode viewMode;
        private int level2LevelsCount = 10;

        public event Action OnMarketDepthSettingsChanged;
        public event Action OnMarketDepthVisualSettingsChanged;
        public event Action OnMarketDepthVisibilityChanged;

        public PowerTradesViewMode ViewMode
        {
            get => this.viewMode;
            set
            {
                this.viewMode = value;
                this.OnMarketDepthVisibilityChanged?.Invoke();
            }
        }

        public int Level2LevelsCount
        {
            get => this.level2LevelsCount;
            set
            {
                this.level2LevelsCount = value;
                this.OnMarketDepthSettingsChanged?.Invoke();
            }
        }

        public Color AskColor { get; private set; } = Color.Red;

        public Color BidColor { get; private set; } = Color.Green;

        public void SetColors(Color askColor, Color bidColor)
        {
            this.AskColor = askColor;
            this.BidColor = bidColor;
            this.OnMarketDepthVisualSettingsChanged?.Invoke();
        }
    }
}
