// Stand-in for the trading platform's API: the chart's bar selector: the bar picked on the chart (time & sales shows its trades).
using System;
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartBarSelectorRenderer : ChartBaseRenderer
    {
        private int selectedBarIdx = -1;

        public event Action SelectedBarChanged;

        public int SelectedBarIdx
        {
            get => this.selectedBarIdx;
            set
            {
                if (this.selectedBarIdx == value)
                    return;
                this.selectedBarIdx = value;
                this.SelectedBarChanged?.Invoke();
            }
        }
    }
}
