// Stand-in for the trading platform's API: an option serie's kind.
namespace TradingPlatform.BusinessLayer
{
    public partial class OptionSerie
    {
        public OptionSerieType SerieType => OptionSerieType.Regular;
    }
}
