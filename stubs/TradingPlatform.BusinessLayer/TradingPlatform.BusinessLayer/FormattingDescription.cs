// Stand-in for the trading platform's API: a value with how it is to be written (plainly, by default).
using System;
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public partial class FormattingDescription<T> : IFormattingDescription
    {
        public FormattingDescription(T value) => this.Value = value;

        public T Value { get; set; }

        public virtual string GetFormattedData() => Convert.ToString(this.Value, CultureInfo.InvariantCulture);
    }
}
