/*
 * A mutable pair of a parameter name and its numeric value.
 */
namespace BacktestOptimizePanel
{
    public sealed class OptimizationParametrValue
    {
        private string key;

        private double value;

        public string Key { get => key; set => key = value; }
        public double Value { get => value; set => this.value = value; }
    }
}
