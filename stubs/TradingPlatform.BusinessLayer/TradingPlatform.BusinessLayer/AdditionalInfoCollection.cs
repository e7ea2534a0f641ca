// Stand-in for the trading platform's API: a trading object's extra fields as its vendor gives them, found by id.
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

        public bool TryGetItem(string id, out AdditionalInfoItem item)
        {
            item = this.FirstOrDefault(i => i.Id == id);
            return item != null;
        }
    }
}
