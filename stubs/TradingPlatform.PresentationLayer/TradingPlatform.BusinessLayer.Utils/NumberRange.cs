// Stand-in for the trading platform's API: a from-to range of numbers (a value), which may be switched off by a check box.
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial struct NumberRange<T>
        where T : struct
    {
        public NumberRange(NumberRange<T> other)
        {
            this.From = other.From;
            this.To = other.To;
            this.Enabled = other.Enabled;
            this.WithCheckBox = other.WithCheckBox;
        }

        public T From { get; set; }

        public T To { get; set; }

        public bool Enabled { get; set; }

        public bool WithCheckBox { get; set; }

        public override string ToString() => $"{this.From} - {this.To}";
    }
}
