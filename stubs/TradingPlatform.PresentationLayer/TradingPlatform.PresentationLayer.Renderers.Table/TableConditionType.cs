// Stand-in for the trading platform's API: how a table condition compares a cell with its value.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum TableConditionType
    {
        /// <summary>The cell holds the condition's value (compared as numbers where both are numbers, else as texts).</summary>
        Company,
    }
}
