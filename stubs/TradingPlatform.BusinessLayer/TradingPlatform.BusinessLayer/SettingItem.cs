// Stand-in for the trading platform's API: one setting (name, text, value) of a connection, plug-in or strategy.
using System;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        protected SettingItem(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public string Description { get; set; }
        public int SortIndex { get; set; }
        public SettingItemRelation Relation { get; set; }
        private object value;

        /// <summary>The setting's value (its change is told to the setting's bindings).</summary>
        public virtual object Value
        {
            get => this.value;
            set
            {
                if (Equals(this.value, value))
                    return;
                this.value = value;
                this.OnPropertyChanged(nameof(this.Value));
            }
        }
    }
}
