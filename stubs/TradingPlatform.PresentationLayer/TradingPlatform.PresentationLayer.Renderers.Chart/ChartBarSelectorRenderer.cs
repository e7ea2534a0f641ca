// Stand-in for the trading platform's API: the chart's bar selector: the bar picked on the chart (time & sales shows its
// trades). While it is shown, a click on a bar picks it; a click on the picked bar, or beside the bars, picks none.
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

        public override bool ProcessMouseClick(ChartMouseNativeEventArgs e)
        {
            if (!this.Visible || e.Window?.Chart?.MainCashItemSeries == null)
                return false;
            int index = (int)Math.Floor(e.Window.PointsConverter.GetBarIndexByScreenX(e.X));
            this.SelectedBarIdx = index >= 0 && index < e.Window.Chart.MainCashItemSeries.Count && index != this.SelectedBarIdx ? index : -1;
            return true;
        }
    }
}
