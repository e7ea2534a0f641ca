// Stand-in for the trading platform's API: what an alert holds and its editor sets: its name, state, conditions over
// the table's columns (groups joined by OR), custom actions, repeating and expiry (a UTC time).
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class AlertData
    {
        public string Name { get; set; }

        public bool Enabled { get; set; }

        public bool NeedConfirmTrading { get; set; }

        /// <summary>A filter of the table's rows (conditions only) rather than an alert that acts.</summary>
        public bool FilterAlert { get; set; }

        public bool IsColoringAlert { get; set; }

        public List<ConditionGroup> Groups { get; set; } = new List<ConditionGroup>();

        public List<ActionWrapper> Actions { get; set; } = new List<ActionWrapper>();

        /// <summary>The table's columns that conditions and actions may name.</summary>
        public List<ColumnBaseInformation> Columns { get; set; } = new List<ColumnBaseInformation>();

        /// <summary>The values that the table shows in a column (by the column's name), offered for its conditions.</summary>
        public Dictionary<string, List<string>> TableDictionary { get; set; } = new Dictionary<string, List<string>>();

        public bool RepeatAlertActions { get; set; }

        public int RepeatMaxCount { get; set; } = 1;

        public int RepeatPeriodMinutes { get; set; } = 1;

        public bool Expire { get; set; }

        public DateTime ExpiryTime { get; set; }
    }
}
