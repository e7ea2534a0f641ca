// Missing from 093 (written from its caller, SetPriceLevelsHotkey): the line style of a price level.
namespace ChartPanel
{
    public enum PriceLevelStyle
    {
        Solid,
    }
}
