using TradingPlatform.BusinessLayer;

namespace StatMatrixPanel.Core
{
    /// <summary>
    /// The bar unit that the matrix treats apart: the bars of a daily time frame are matched by their date.
    /// </summary>
    internal sealed class UnitTypes
    {
        public static readonly UnitTypes Day = new UnitTypes(Period.DAY1);

        private UnitTypes(Period value) => this.Value = value;

        public Period Value { get; }
    }
}
