// Stand-in for the trading platform's API: one series of values that a chart draws, in its colour.
using System.Collections.Generic;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartDataSerie
    {
        public Color Color { get; set; }

        public List<double> Data { get; } = new List<double>();

        /// <summary>Takes the source's values beyond this copy's (a source only grows until it is cleared).</summary>
        public virtual void UpdateDataFromSerie(ChartDataSerie serie)
        {
            this.Color = serie.Color;
            this.Data.AddRange(serie.Data.GetRange(this.Data.Count, serie.Data.Count - this.Data.Count));
        }
    }
}
