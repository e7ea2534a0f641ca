// Stand-in for the trading platform's API: an option serie's kind and the name the platform shows for it.
namespace TradingPlatform.BusinessLayer
{
    public partial class OptionSerie
    {
        public OptionSerieType SerieType => OptionSerieType.Regular;

        public string VisualName => this.Name;

        internal string UnderlierId => this.message.UnderlierId;
    }
}
