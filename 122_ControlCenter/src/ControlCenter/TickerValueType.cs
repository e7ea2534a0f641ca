/*
 * Selects which extra figure a ticker item shows beside its price.
 */
namespace ControlCenter
{
    public enum TickerValueType
    {
        ChangePercentage,
        Change,
    }
}
