// Stand-in for the trading platform's API: the extra fields of a trading object, found by id.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class AdditionalInfoCollection : IEnumerable<AdditionalInfoItem>
    {
        private readonly List<AdditionalInfoItem> items;

        public AdditionalInfoCollection(IEnumerable<AdditionalInfoItem> items) => this.items = items.ToList();

        public bool TryGetItem(string id, out AdditionalInfoItem item) => (item = this.items.FirstOrDefault(i => i.Id == id)) != null;

        public IEnumerator<AdditionalInfoItem> GetEnumerator() => this.items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
