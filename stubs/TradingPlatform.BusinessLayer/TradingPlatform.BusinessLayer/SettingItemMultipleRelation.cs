// Stand-in for the trading platform's API: several relations on one setting, all of which must hold.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemMultipleRelation : SettingItemRelation
    {
        public SettingItemMultipleRelation(params SettingItemRelation[] relations)
            : base(relations.SelectMany(r => r.Dependencies).GroupBy(d => d.Key).ToDictionary(g => g.Key, g => g.SelectMany(d => d.Value)))
        {
            this.Relations = relations;
            this.RelationDelegate = p => relations.Where(r => r.Dependencies.ContainsKey(p.ChangedItem.Name)).All(r => r.Evaluate(p));
        }

        public SettingItemRelation[] Relations { get; }
    }
}
