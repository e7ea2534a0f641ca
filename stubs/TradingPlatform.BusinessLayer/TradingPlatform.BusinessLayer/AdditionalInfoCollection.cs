// Stand-in for the trading platform's API: an account's extra fields, also found by their id.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class AdditionalInfoCollection : List<AdditionalInfoItem>
    {
        public AdditionalInfoCollection(IEnumerable<AdditionalInfoItem> items)
            : base(items ?? Enumerable.Empty<AdditionalInfoItem>())
        {
        }

        public AdditionalInfoItem this[string id] => this.FirstOrDefault(i => i.Id == id);

        public bool TryGetItem(string id, out AdditionalInfoItem item) => (item = this[id]) != null;
    }
}
