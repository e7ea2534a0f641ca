// Stand-in for the trading platform's API: one point of an x-y chart series, with the texts shown for it.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class TerceraXYSeriesData
    {
        public TerceraXYSeriesData(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double x;
        public double y;
        public string xStr;
        public string yStr;
        public object Tag;
    }
}
