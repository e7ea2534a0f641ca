// Stand-in for the trading platform's API: an operation on the account that a connection's vendor offers (a deposit, a
// withdrawal, a transfer...): its settings form, its button, an optional confirmation, and what it does.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class AccountOperation : IComparable
    {
        public string Name { get; set; }
        public string ButtonText { get; set; }
        public IList<SettingItem> Settings { get; set; } = new List<SettingItem>();

        /// <summary>The question to ask before the operation runs with these settings; null runs it without asking.</summary>
        public virtual string BuildConfirmation(IList<SettingItem> settings) => null;

        public abstract void Execute(IList<SettingItem> settings);

        /// <summary>Brings the form's settings up to date (e.g. an available amount); called while the form is shown.</summary>
        public virtual void Update(IList<SettingItem> settings)
        {
        }

        public int CompareTo(object obj) => string.CompareOrdinal(this.Name, (obj as AccountOperation)?.Name);
    }
}
