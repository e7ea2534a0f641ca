// Stand-in for the trading platform's API: an indicator's short name and its lines (one a value of each bar).
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class Indicator
    {
        private LineSeries[] linesSeries;

        public string ShortName => this.Name;

        public LineSeries[] LinesSeries => this.linesSeries ??= Enumerable.Range(0, this.LinesCount).Select(_ => new LineSeries()).ToArray();
    }
}
