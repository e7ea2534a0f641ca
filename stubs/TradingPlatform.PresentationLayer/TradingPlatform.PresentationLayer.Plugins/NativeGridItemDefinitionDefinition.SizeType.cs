// Stand-in for the trading platform's API: whether a column or row of the grid is sized in pixels.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeGridItemDefinitionDefinition
    {
        public NativeGridItemDefinitionSizeType SizeType { get; set; }
    }
}
