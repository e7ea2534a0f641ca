/*
 * Pairs a display name, taken from the platform's localization lookup, with an AlgorithmType
 * value, and exposes just two shared instances for the Correlation and RSquare choices.
 */
namespace CorrelationMatrixPanel
{
    using StatMatrixPanel.Core.Algorithm;

    internal sealed class AlgorithmItem
    {
        public static readonly AlgorithmItem Correlation = new AlgorithmItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쒒()), AlgorithmType.Correlation);

        public static readonly AlgorithmItem RSquare = new AlgorithmItem(TradingPlatform.BusinessLayer.loc.key(a.ab.쓕()), AlgorithmType.RSquare);

        public string Name { get; private set; }

        public AlgorithmType Value { get; private set; }

        /// <summary>
        /// Private, so the two static fields are the only instances that can exist.
        /// </summary>
        private AlgorithmItem(string name, AlgorithmType value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
}
