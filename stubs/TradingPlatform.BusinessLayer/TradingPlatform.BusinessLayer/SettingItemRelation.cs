// Stand-in for the trading platform's API: a relation that ties a setting to the values of the settings it depends on.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelation
    {
        public SettingItemRelation(Dictionary<string, IEnumerable<object>> dependencies) => this.Dependencies = dependencies;

        /// <summary>The names of the settings it depends on, with the values that matter.</summary>
        public Dictionary<string, IEnumerable<object>> Dependencies { get; }

        /// <summary>Applies the relation to the dependent setting when a setting it depends on changes; true when it holds.</summary>
        public Func<SettingItemRelationParameters, bool> RelationDelegate { get; set; }

        public bool Evaluate(SettingItemRelationParameters parameters) => this.RelationDelegate?.Invoke(parameters) ?? true;
    }
}
