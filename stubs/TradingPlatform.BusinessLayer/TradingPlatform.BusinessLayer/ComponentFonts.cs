// Stand-in for the trading platform's API: the fonts of the platform's screen components.
namespace TradingPlatform.BusinessLayer
{
    public enum ComponentFonts
    {
        Regular,
        H1text
    }
}
