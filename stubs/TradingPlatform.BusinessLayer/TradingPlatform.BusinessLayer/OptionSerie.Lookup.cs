// Stand-in for the trading platform's API: how an option series is shown and the exchange that lists it (its options').
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class OptionSerie
    {
        public string VisualName => $"{this.Name} {this.ExpirationDate:yyyy-MM-dd}";

        public Exchange Exchange => Core.Instance.GetStrikes(this).Select(s => s.Exchange).FirstOrDefault(e => e != null);
    }
}
