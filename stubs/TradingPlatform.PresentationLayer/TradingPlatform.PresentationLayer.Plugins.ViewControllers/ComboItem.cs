// Stand-in for the trading platform's API: one item of a drop-down: the text shown and the value it stands for.
using System;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ComboItem
    {
        public ComboItem(string text, IComparable value)
        {
            this.Text = text;
            this.Value = value;
        }

        public string Text { get; }

        public IComparable Value { get; set; }

        public override bool Equals(object obj) => obj is ComboItem other && other.Text == this.Text && Equals(other.Value, this.Value);

        public override int GetHashCode() => HashCode.Combine(this.Text, this.Value);

        public override string ToString() => this.Text;
    }
}
