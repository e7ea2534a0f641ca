/*
 * Four distinct totals numbered 0 to 3. SUM, SumValue and TotalValue are aliases for Sum 0, AVG is
 * 1 and Count is 2.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum AdvancedDataGridViewTextBoxColumnTotalType
    {
        Sum,
        Average,
        Number,
        AbsoluteSum,
        SUM = Sum,
        AVG = Average,
        Count = Number,
        SumValue = Sum,
        TotalValue = Sum
    }
}
