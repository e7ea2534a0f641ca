// Stand-in for the trading platform's API: one choice of a selector setting.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class SelectItem
    {
        public SelectItem(string text, object value)
        {
            this.Text = text;
            this.Value = value;
        }

        public string Text { get; set; }
        public object Value { get; set; }

        public override bool Equals(object obj) => obj is SelectItem other && object.Equals(this.Value, other.Value);
        public override int GetHashCode() => this.Value?.GetHashCode() ?? 0;
        public override string ToString() => this.Text;
    }
}
