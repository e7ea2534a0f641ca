using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace 쓀
{
    /// <summary>
    /// The positions' trading-tool style (written from the chart trading tools renderer, its only caller).
    /// </summary>
    internal class 쓀쒳 : TradingToolBaseStyle
    {
        public 쓀쒳(string name = "Position")
            : base(name)
        {
        }
    }
}
