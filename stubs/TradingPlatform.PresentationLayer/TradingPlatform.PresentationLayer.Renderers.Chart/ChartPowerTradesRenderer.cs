// Stand-in for the trading platform's API (042's renderer of the same name is left out of the build): the chart's power
// trades: the areas found, the one selected on the chart, and the area of a time highlighted from the power trades table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPowerTradesRenderer : ChartBaseRenderer
    {
        public static readonly string RENDERER_NAME = nameof(ChartPowerTradesRenderer);

        public event Action<PowerTradesArea> OnNewAreaAdded;

        public event Action<DateTime> OnAreaSelected;

        public event Action OnClearAll;

        public List<PowerTradesArea> Areas { get; } = new List<PowerTradesArea>();

        public PowerTradesArea HighlightedArea { get; private set; }

        public bool IsLoading { get; set; }

        public void AddArea(PowerTradesArea area)
        {
            this.Areas.Add(area);
            this.OnNewAreaAdded?.Invoke(area);
        }

        public void SelectArea(PowerTradesArea area) => this.OnAreaSelected?.Invoke(area.Time);

        public void HighlightArea(DateTime dt) => this.HighlightedArea = this.Areas.FirstOrDefault(a => a.Time == dt);

        public void ClearAll()
        {
            this.Areas.Clear();
            this.HighlightedArea = null;
            this.OnClearAll?.Invoke();
        }
    }
}
