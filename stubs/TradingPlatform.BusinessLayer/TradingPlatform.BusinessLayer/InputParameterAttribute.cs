// Stand-in for the trading platform's API: marks a strategy's field or property as a parameter the user sets.
using System;

namespace TradingPlatform.BusinessLayer
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public partial class InputParameterAttribute : Attribute
    {
        public InputParameterAttribute(string name = null, int sortIndex = 0, double minimum = double.MinValue, double maximum = double.MaxValue, double increment = 1, int decimalPlaces = 0)
        {
            this.Name = name;
            this.SortIndex = sortIndex;
            this.Minimum = minimum;
            this.Maximum = maximum;
            this.Increment = increment;
            this.DecimalPlaces = decimalPlaces;
        }

        public string Name { get; }
        public int SortIndex { get; }
        public double Minimum { get; }
        public double Maximum { get; }
        public double Increment { get; }
        public int DecimalPlaces { get; }
    }
}
