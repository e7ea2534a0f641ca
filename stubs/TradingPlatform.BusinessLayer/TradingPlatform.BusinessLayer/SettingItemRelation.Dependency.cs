// Stand-in for the trading platform's API: a relation of a setting item to the parent items it depends on; the settings screen calls its handler when a parent changes.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelation
    {
        public SettingItemRelation(Dictionary<string, IEnumerable<object>> dependencies, Func<SettingItemRelationParameters, bool> handler)
        {
            this.Dependencies = dependencies;
            this.Handler = handler;
        }

        /// <summary>
        /// Parent item names, each with the values that the relation reacts to (null: any value).
        /// </summary>
        public Dictionary<string, IEnumerable<object>> Dependencies { get; }

        /// <summary>
        /// Updates the dependent item; true when it changed something.
        /// </summary>
        public Func<SettingItemRelationParameters, bool> Handler { get; protected set; }

        public MultipleRelationCondition MultipleRelationCondition { get; set; }
    }
}
